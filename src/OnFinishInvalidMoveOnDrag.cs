using UnityEngine;
using CardGameFramework;

/// <summary>
/// Drag variant: it locks the whole child chain, and on exit the card moves back to its original
/// position.
/// </summary>
public class OnFinishInvalidMoveOnDrag : StateMachineBehaviour
{
    // this is to backup original transform
    Transform backupParent;
    CardBehaviour backupParentScript;
    bool backupParentInteract;

    CardBehaviour backupChildScript;
    // this is for the card that is being touched
    CardBehaviour cardScript;
    Vector3 backupPosition = Vector3.zero;
    Quaternion backupRot = Quaternion.identity;
    /// <summary>
    /// The transform and parent state are stored on enter so they can be restored on exit; the card
    /// is detached from its parent for the animation.
    /// </summary>
    override public void OnStateEnter(Animator animator,AnimatorStateInfo stateInfo, int layerIndex)
    {
        // backup original transform first so it doesn't detach from its original tablue
        cardScript = animator.GetComponent<CardBehaviour>();

        Transform tr = animator.transform;
        backupParent = tr.parent;
        backupParentScript = cardScript.parentCard;
        backupPosition = tr.localPosition;
        backupRot = tr.localRotation;

        // deparent here
        if (backupParent != null)
        {
            tr.parent = null;
            // this is to prevent the parent card from being touched while its child is being animated
            if (backupParentScript != null)
            {
                // The parent's previous Interactable value is saved so that exit restores it
                // rather than forcing it true.
                backupParentInteract = backupParentScript.Interactable;
                backupParentScript.Interactable = false;
            }
        }

        // this is to prevent the entire branch of children being tapped multiple times
        backupChildScript = cardScript.childCard;
        // Walks every descendant, skipping cards that are in transition, so a card in the stack
        // cannot be picked up mid-animation.
        while (backupChildScript != null)
        {
            if(!backupChildScript.isInTransition)
                backupChildScript.Interactable = false;
            backupChildScript = backupChildScript.childCard;
        }

        // this is to disable its movement logic temporarily
        animator.applyRootMotion = false;
        cardScript.Interactable = false;
    }

    /// <summary>
    /// The child chain is not unlocked here; the return movement and OnFinishAnimation are expected
    /// to handle the cards afterwards.
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Transform tr = animator.transform;

        // reattach back parent here
        if (backupParent != null)
        {
            tr.parent = backupParent;
            tr.localPosition = backupPosition;
            tr.localRotation = backupRot;

            // allow parent to be touched again
            if (backupParentScript != null)
            {
                backupParentScript.Interactable = backupParentInteract;
            }
            // Clearing the parent prevents the next exit from reattaching to a stale parent when
            // the card had none at enter.
            backupParent = null;
        }

        // enable flag for rigid body movements after animation finishes 
        // note: only root card's have this animation attached to them
        animator.applyRootMotion = true;

        if (cardScript == null)
            cardScript = animator.GetComponent<CardBehaviour>();

        cardScript.StartCoroutine(cardScript.MoveBackToOriginalPosition());
        cardScript.OnFinishAnimation();

    }
}

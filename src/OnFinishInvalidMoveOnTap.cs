using UnityEngine;
using CardGameFramework;

/// <summary>
/// Tap variant: it locks only the direct child, and on exit it unlocks the child and the card
/// without moving back.
/// </summary>
public class OnFinishInvalidMoveOnTap : StateMachineBehaviour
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
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // backup original transform first so it doesn't detach from its original tablue
        cardScript = animator.GetComponent<CardBehaviour>();

        Transform tr = animator.transform;
        backupParent = tr.parent;
        backupParentScript = cardScript.parentCard;
        backupChildScript = cardScript.childCard;
        backupPosition = tr.localPosition;
        backupRot = tr.localRotation;

        // deparent here
        if (backupParent != null)
        {
            tr.parent = null;
            // this is to prevent the parent card from being touched while its child is being animated
            if (backupParentScript != null)
            {
                backupParentInteract = backupParentScript.Interactable;
                backupParentScript.Interactable = false;
            }
        }

        // this is to prevent the child card (one TIER only)from being touched multiple times
        if (backupChildScript != null)
        {
            if (!backupChildScript.isInTransition)
                backupChildScript.Interactable = false;
        }

        // this is to disable its movement logic temporarily
        animator.applyRootMotion = false;
        cardScript.Interactable = false;
    }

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
            backupParent = null;
        }

        // allow child to be touched again
        if (backupChildScript != null)
        {
            if (!backupChildScript.isInTransition)
                backupChildScript.Interactable = true;
        }

        // enable flag for rigid body movements after animation finishes 
        // note: only root card's have this animation attached to them
        animator.applyRootMotion = true;

        if (cardScript == null)
            cardScript = animator.GetComponent<CardBehaviour>();

        cardScript.OnFinishAnimation();
        // Card motion is re-enabled on the game logic and the card becomes interactable only after
        // the animation ends.
        cardScript.gameLogic.disableCardMotion = false;

        cardScript.Interactable = true;
    }
}

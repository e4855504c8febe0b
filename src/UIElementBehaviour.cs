/*
 * Base for UI elements driven by a UIManager. Init stores the manager and caches the Animator, and
 * it must run before Enter or Exit, which set AnimState to 1 or fire the exit trigger.
 */
using UnityEngine;

public class UIElementBehaviour : MonoBehaviour
{
    protected UIManager uiManager;

    Animator animator;

    public void Init(UIManager manager)
    {
        uiManager = manager;
        animator = GetComponent<Animator>();
    }

    public void Enter()
    {
        animator.SetInteger("AnimState", 1);
    }

    public void Exit()
    {
        animator.SetTrigger(AnimationHashID.TriggerGameExit);
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}

/*
 * When the animator leaves the state this behaviour is attached to, it asks the object's
 * UIElementBehaviour, if present, to destroy its object.
 */
using UnityEngine;

public class DestroyObjectOnExitAnimation : StateMachineBehaviour
{

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UIElementBehaviour _element = animator.GetComponent<UIElementBehaviour>();
        if (_element != null)
            _element.DestroyObject();
    }
}

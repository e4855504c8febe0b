/*
 * Plays the draw sound on start, then shows a gold particle on this object every few frames. It
 * stops when the animator reaches the named state, when there is no animator, or when the
 * component is disabled.
 */
using UnityEngine;
using System.Collections;
using CardGameFramework;

public class TriggerParticleOnMove : MonoBehaviour {
	public string StateName;
	public Animator animator;
	
	bool isOn = true;
	public float triggerDistance = 0.2f;
	public bool DisableOnAnimationFinish = true;
	public int frameRate = 3;

	IEnumerator Start () {
		SoundController.Instance.PlayDrawOneCardSound(0.2f);

		int frameCount = 0;
		while (isOn) {			

			// With frameRate 3, particles show on loop passes 4, 7, 10 and so on.
			if (frameCount >= frameRate) {
				frameCount = 0;
				CardGameParticles.Instance.ShowGoldParticle (gameObject, triggerDistance, Vector3.zero);
				if (animator == null)
					break;

				if (animator.GetCurrentAnimatorStateInfo (0).IsName (StateName))
					isOn = false;
			}
			frameCount++;

			yield return null;
		}
	}

	void OnDisable () {
		isOn = false;		
	}
}

/*
 * Plays the draw-one-card sound, passing 0.2, whenever PlaySound is called.
 */
using UnityEngine;
using CardGameFramework;

public class TriggerSoundOnMove : MonoBehaviour {
	void PlaySound () {
		SoundController.Instance.PlayDrawOneCardSound (0.2f);
	}
}

using UnityEngine;
using System.Collections;

namespace CardGameFramework {
	public class CameraBehaviour : MonoBehaviour {
		public float shakeDuration;
		public Vector2 ShakeRange;

		void OnEnable () {
			CardGamelogic.InValidMoveEvent += CardBehaviour_OnInValidMove;
		}

		void OnDisable () {
			CardGamelogic.InValidMoveEvent -= CardBehaviour_OnInValidMove;
		}

		void CardBehaviour_OnInValidMove (CardGamelogic cgl) {
			ShakeEffect ();
		}

		public void ShakeEffect () {
			StartCoroutine (StartShakeEffect ());
		}

		/// <summary>
		/// Each frame the offset is added to the current position, so the shake drifts around, and
		/// the end snaps back to where it started.
		/// </summary>
		IEnumerator StartShakeEffect () {
			float startTime = Time.time;
			float dif = Time.time - startTime;
			Vector3 initPos = transform.position;
			while (dif <= shakeDuration) {
				// With ShakeRange (-1, 1) each axis moves by up to 0.1 units per frame.
				transform.position += new Vector3 (Random.Range (ShakeRange.x, ShakeRange.y) * 0.1f,
				                                   Random.Range (ShakeRange.x, ShakeRange.y) * 0.1f, 0f);
				dif = Time.time - startTime;
				yield return null;
			}
			transform.position = initPos;
		}
	}
}

using UnityEngine;
using System.Collections;

namespace CardGameFramework {
	public class CameraBehaviour : MonoBehaviour {
		public float shakeDuration;
		public Vector2 ShakeRange;

		void OnEnable () {
			CardGamelogic.InValidMoveEvent += CardGamelogic_InValidMoveEvent;
		}

		void OnDisable () {
			CardGamelogic.InValidMoveEvent -= CardGamelogic_InValidMoveEvent;
		}

		void CardGamelogic_InValidMoveEvent (CardGamelogic cgl) {
			ShakeEffect ();
		}

		Coroutine shake;
		Vector3 initPos;

		public void ShakeEffect () {
			if (shake != null) {
				StopCoroutine (shake);
				transform.position = initPos;
			}
			shake = StartCoroutine (StartShakeEffect ());
		}

		/// <summary>
		/// Each frame the offset is added to the current position, so the shake drifts around, and
		/// the end snaps back to where it started. A new shake first ends the running one there.
		/// </summary>
		IEnumerator StartShakeEffect () {
			float startTime = Time.time;
			float dif = Time.time - startTime;
			initPos = transform.position;
			while (dif <= shakeDuration) {
				// With ShakeRange (-1, 1) each axis moves by up to 0.1 units per frame.
				transform.position += new Vector3 (Random.Range (ShakeRange.x, ShakeRange.y) * 0.1f,
				                                   Random.Range (ShakeRange.x, ShakeRange.y) * 0.1f, 0f);
				dif = Time.time - startTime;
				yield return null;
			}
			transform.position = initPos;
			shake = null;
		}
	}
}

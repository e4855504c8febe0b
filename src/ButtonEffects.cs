/*
 * Runs a repeating sheen on a button. After a 2.5 second delay the effect object slides left at
 * 450 units per second until it is 150 units left of its start, which takes about a third of a
 * second. It then snaps back, rests 3 seconds and repeats while this object stays active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonEffects : MonoBehaviour {

	public Vector3 originalPos = Vector3.zero;
	public GameObject buttonEffect;
	bool isMoving;
	float speed = 450f;
	float cutoff = 150f;

	void OnEnable(){
		if(buttonEffect == null){
			buttonEffect = transform.gameObject;
		}
		isMoving = true;
		StartCoroutine(StartButtonSheen());
	}

	void OnDisable(){
		StopAllCoroutines();
	}

	IEnumerator StartButtonSheen(){

		yield return new WaitForSeconds (2.5f);
		// Zero marks a start position not yet captured, so the first run records it and later
		// re-enables reuse it.
		if (originalPos == Vector3.zero) {
			originalPos = buttonEffect.transform.position;
		}

		while (this.gameObject.activeSelf) {
            if (buttonEffect.GetComponent<Image>().rectTransform.position.x <= originalPos.x - cutoff)
            {
                isMoving = false;
                buttonEffect.transform.position = originalPos;

                yield return new WaitForSeconds(3f);

                isMoving = true;

            }

            if (isMoving)
            {
                buttonEffect.transform.Translate(-Vector3.right * speed * Time.deltaTime);
                yield return null;

            }
        }
	}
}

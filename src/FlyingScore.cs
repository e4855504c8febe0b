/*
 * Fires the score animation trigger each time the card logic reports that a card moved to a pile.
 * It listens only while this component is enabled.
 */
using UnityEngine;
using TMPro;
using CardGameFramework;

public class FlyingScore : MonoBehaviour {
	public static FlyingScore Instance;

	public TextMeshProUGUI text;
	public Transform ScorePoint;
	
	Vector3 m_initPos;
	public Animator animator;

	void OnEnable () {		
		CardGamelogic.CardMovedToPileEvent += CardGamelogic_CardMovedToPileEvent;		
	}

	void CardGamelogic_CardMovedToPileEvent (CardGamelogic obj) {		
		animator.SetTrigger (AnimationHashID.ScoreTrigger);
	}

	void OnDisable () {		
		CardGamelogic.CardMovedToPileEvent -= CardGamelogic_CardMovedToPileEvent;
	}
}

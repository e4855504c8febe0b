/*
 * On enable, hides this GameObject whenever more than one card is drawn per draw.
 */
using UnityEngine;

public class DisableObjectWhenIn3Cards : MonoBehaviour {

	void OnEnable ()
    {
        if(CardGameFramework.CardGamelogic.CardsPerDraw > 1)
        {
            gameObject.SetActive(false);
        }
	}
}

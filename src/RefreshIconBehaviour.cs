/*
 * Component holding only a refresh icon sprite, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshIconBehaviour :MonoBehaviour {

	public Sprite refreshIcon;

	
}

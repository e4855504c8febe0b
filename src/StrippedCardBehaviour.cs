/*
 * Plain class with no members; it holds no state or behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StrippedCardBehaviour {


}

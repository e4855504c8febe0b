/*
 * Places the pile once in Awake at 10% across and 82% up the screen,
 * CardGameLayout.offsetOnCameraFarClipPlane in front of the main camera's far clip plane.
 */
using UnityEngine;
using CardGameFramework;

namespace CardGameFramework
{
    public class CardPileBehaviour : MonoBehaviour
    {
        // Use this for initialization
        void Awake()
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, Screen.height * 0.82f, Camera.main.farClipPlane - CardGameLayout.offsetOnCameraFarClipPlane));

        }
    }

}

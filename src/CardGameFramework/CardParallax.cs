/*
 * Shifts one visual element of a card sideways while the device is tilted, which gives the layers
 * of a card a parallax effect. Start records the resting local position, caches the game logic in
 * a static field shared by all instances, and subscribes to tilt events and the end of dealing.
 * After dealing, the element's horizontal viewport position picks a scale from
 * TiltDeviceController. Tilting moves the element along its right axis by a per-type layout ratio
 * times that scale and then clamps it, and no-tilt events ease it back toward the resting
 * position.
 */
using UnityEngine;
using System.Collections;

namespace CardGameFramework
{
    public class CardParallax : MonoBehaviour {
        /// <summary>
        /// Face uses the same offset ratio as LargeSuit, and SuitForTen the same as SmallSuit, but
        /// each type has its own clamp.
        /// </summary>
        public enum CardComponentType { LargeSuit, SmallSuit,CardNumber, Face,  SuitForTen}
        public CardComponentType myType;

        Vector3 initLocalPosition;
        /// <summary>
        /// Stays 1 until the first FinishDealCardsEvent.
        /// </summary>
        float OffsetValueBasedOnViewPortPos = 1;
        /// <summary>
        /// Static, so the first instance to Start finds the logic and every later instance reuses
        /// it.
        /// </summary>
        static CardGamelogic gameLogic;

        public float offsetAmount;

        private IEnumerator currentCoroutine;
        // Use this for initialization
        void Start () {
            initLocalPosition = transform.localPosition;
            if (gameLogic == null) {
                gameLogic = FindObjectOfType<CardGamelogic>();
            }
            TiltDeviceController.OnTiltLeftRight += OnTiltLeftRight;
            TiltDeviceController.OnNonTilt += ResetPosition;
            CardGamelogic.FinishDealCardsEvent += CalculateOffsetBaseOnScreenPort;
        }

        private void OnDisable()
        {
            
            TiltDeviceController.OnTiltLeftRight -= OnTiltLeftRight;
            TiltDeviceController.OnNonTilt -= ResetPosition;
            CardGamelogic.FinishDealCardsEvent -= CalculateOffsetBaseOnScreenPort;
        }

        void CalculateOffsetBaseOnScreenPort(CardGamelogic cgl)
        {
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);
            // For example, x 0.1 uses the edge scale, x 0.5 the centre scale and x 0.3 the
            // in-between scale; exactly 0.2 or 0.8 falls into the in-between case.
            if (viewportPoint.x<0.2f || viewportPoint.x>0.8f)
            {
                OffsetValueBasedOnViewPortPos = TiltDeviceController.EdgeCardsScale;
            }
            else if (viewportPoint.x>= 0.45f && viewportPoint.x <= 0.55f)
            {
                OffsetValueBasedOnViewPortPos = TiltDeviceController.CenterCardsScale;
            }
            else
            {
                OffsetValueBasedOnViewPortPos = TiltDeviceController.BetweenCardScale;
            }
        }

        void ResetPosition()
        {
            // Each no-tilt event covers a fraction deltaTime times ReturnSpeed of the remaining
            // gap, so repeated events approach the resting position instead of snapping to it.
            transform.localPosition = Vector3.Lerp(transform.localPosition, initLocalPosition, Time.deltaTime * TiltDeviceController.ReturnSpeed);
        }
        void OnTiltLeftRight(float tiltAmount)
        {
            // For example, a ratio of 0.5, a tilt of 1, a deltaTime of 0.02 and a scale of 1 move
            // the element 0.01 per event before clamping.
            transform.localPosition += transform.right * GetOffsetRatio(myType,gameLogic.GetGameLayout()) * tiltAmount *Time.deltaTime*OffsetValueBasedOnViewPortPos;
            CapParallaxMovement();
        }

        float GetOffsetRatio(CardComponentType myType, CardGameLayout layout)
        {
            switch (myType)
            {
                case CardComponentType.LargeSuit:
                    return layout.LargeSuitOffset;
                case CardComponentType.Face:
                    return layout.LargeSuitOffset;
                case CardComponentType.SmallSuit:
                case CardComponentType.SuitForTen:
                    return layout.SmallSuitOffset;
                case CardComponentType.CardNumber:
                    return layout.CardNumberOffset;
                default:
                    return 0;
            }
        }

        void CapParallaxMovement()
        {
            Vector3 tempPosition = transform.localPosition;
            switch (myType) {
                case CardComponentType.LargeSuit:
                    // Clamps LargeSuit to plus or minus 0.01 times the viewport scale; for
                    // example, a scale of 2 allows plus or minus 0.02.
                    tempPosition.x = Mathf.Clamp(tempPosition.x,-0.01f* OffsetValueBasedOnViewPortPos, 0.01f* OffsetValueBasedOnViewPortPos);
                break;
                case CardComponentType.SmallSuit:
                    tempPosition.x = Mathf.Clamp(tempPosition.x, -0.005f * OffsetValueBasedOnViewPortPos, 0.005f * OffsetValueBasedOnViewPortPos);
                break;
                case CardComponentType.CardNumber:
                    tempPosition.x = Mathf.Clamp(tempPosition.x, -0.007f * OffsetValueBasedOnViewPortPos, 0.007f * OffsetValueBasedOnViewPortPos);
                break;
                case CardComponentType.SuitForTen:
                    // The SuitForTen band is fixed between -0.06 and -0.05 and is not scaled, so
                    // after any tilt this element sits inside that band.
                    tempPosition.x = Mathf.Clamp(tempPosition.x, -0.06f, -0.05f);
                break;
                case CardComponentType.Face:
                    tempPosition.x = Mathf.Clamp(tempPosition.x, -0.001f * OffsetValueBasedOnViewPortPos, 0.001f * OffsetValueBasedOnViewPortPos);
                break;
                default:
                break;
            }
            // Keeps only x; y and z are reset to their resting values, so a tilt never moves the
            // element off its row or depth.
            transform.localPosition = new Vector3(tempPosition.x, initLocalPosition.y,initLocalPosition.z);

        }
    }
}

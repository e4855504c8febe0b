/*
 * Places a hint arrow under a slot or card holder and animates it toward a goal. Init fixes the
 * start point and moves the arrow there. BeginHintMotion, run as a coroutine, fixes the goal and
 * then loops: wait 0.4 s at the start, slide to the goal over 0.75 s, wait 0.2 s, jump back.
 * StopHintMotion sets a flag that every wait and the slide check each frame. Orientation changes
 * recompute both points with the offset for the new orientation.
 */
using UnityEngine;
using System.Collections;
using CardGameFramework;

public class HintArrowBehaviour : MonoBehaviour
{
    public float Landscape_Phone_OffsetArrow = 0.07f;
    public float Landscape_Tablet_OffsetArrow = 0.075f;
    public float Portrait_Phone_OffsetArrow ;
    public float Portrait_Tablet_OffsetArrow ;

    CardGamelogic gameLogic;
    int currentPointingSlot;
    Transform cardHolderTransform;
    Vector3 extraOffset = Vector3.zero;

    int goalPointingSlot;
    Transform goalHolderTransform;
    Vector3 goalOffset = Vector3.zero;

    ScreenOrientation currentOrientation;

    bool stopHinting;

    Vector3 startPosition = Vector3.zero;
    Vector3 goalPosition = Vector3.zero;

    /// <summary>
    /// Only LandscapeLeft counts as landscape; every other orientation uses the portrait offsets.
    /// Those have no default and stay 0 unless set in the Inspector.
    /// </summary>
    private float OffsetArrow
    {
        get
        {
            if (currentOrientation == ScreenOrientation.LandscapeLeft)
                return CardGameLayout.IsTablet ? Landscape_Tablet_OffsetArrow : Landscape_Phone_OffsetArrow;
            else
                return CardGameLayout.IsTablet ? Portrait_Tablet_OffsetArrow : Portrait_Phone_OffsetArrow;
        }
    }

    /// <summary>
    /// When a holder transform is given, it is used instead of the slot number for placement. A
    /// missing extra offset counts as zero.
    /// </summary>
    public void Init(CardGamelogic cgl, int slotToPoint, Transform holderTransform = null, Vector3? _extraOffset = null)
    {
        gameLogic = cgl;
        currentPointingSlot = slotToPoint;
        cardHolderTransform = holderTransform;
        currentOrientation = OrientationController.CurrentScreenOrientation;
        extraOffset = _extraOffset ?? Vector3.zero;

        MoveArrow();
    }

    public IEnumerator BeginHintMotion(int slotToPoint, Transform holderTransform, Vector3 _extraOffset)
    {
        // The goal is computed two frames after the coroutine starts.
        yield return null;
        yield return null;

        goalPointingSlot = slotToPoint;
        goalHolderTransform = holderTransform;
        goalOffset = _extraOffset;
        MoveGoal();

        while (!stopHinting)
        {
            float timer = 0;
            transform.position = startPosition;
            yield return WaitForSecondsInterruptable(0.4f);

            // The fraction timer / 0.75 runs from 0 to 1; at timer 0.375 the arrow sits halfway.
            // Vector3.Lerp clamps the fraction, so a final step past 0.75 lands exactly on the
            // goal.
            while (timer <= 0.750f && !stopHinting)
            {
                timer += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, goalPosition, timer / 0.750f);
                yield return null;
            }

            yield return WaitForSecondsInterruptable(0.2f);
            transform.position = startPosition;
        }

        // Clearing the flag once the loop ends lets a later BeginHintMotion run its loop again.
        stopHinting = false;
    }

    IEnumerator WaitForSecondsInterruptable(float timeToWait)
    {
        float start = Time.time;
        float end = start + timeToWait;

        // Returns when the time is reached or as soon as stopHinting is seen, checked once per
        // frame.
        while (Time.time < end && !stopHinting)
        {
            yield return null;
        }
    }

    public void StopHintMotion()
    {
        stopHinting = true;
        StopCoroutine("BeginHintMotion");
    }

    void MoveArrow()
    {
        if (cardHolderTransform != null)
            transform.position = cardHolderTransform.position - new Vector3(0, OffsetArrow, 0.019f) - extraOffset;
        else
            transform.position = gameLogic.GetSlotPosition(currentPointingSlot) - new Vector3(0, OffsetArrow, 0.019f) - extraOffset;
        // Each hint cycle restarts from startPosition, so it must be refreshed whenever the arrow
        // is placed.
        startPosition = transform.position;
    }

    void MoveGoal()
    {
        if (goalHolderTransform != null)
            goalPosition = goalHolderTransform.position - new Vector3(0, OffsetArrow, 0.019f) - goalOffset;
        else
            goalPosition = gameLogic.GetSlotPosition(goalPointingSlot) - new Vector3(0, OffsetArrow, 0.019f) - goalOffset;
    }

    void OnEnable()
    {
        OrientationController.OnChangeOrientation += ChangeArrowPosition;
    }

    void OnDisable()
    {
        OrientationController.OnChangeOrientation -= ChangeArrowPosition;
    }

    void ChangeArrowPosition(ScreenOrientation newScreenOrientation)
    {
        Utilities.DebugLog("Change arrow position. Current: " + currentOrientation + " new: " + newScreenOrientation);
        // A repeated event for the same orientation changes nothing.
        if (currentOrientation == newScreenOrientation)
            return;
        currentOrientation = newScreenOrientation;
        MoveArrow();
        // A running slide reads both startPosition and goalPosition every frame, so it follows the
        // new points immediately.
        MoveGoal();
    }

}

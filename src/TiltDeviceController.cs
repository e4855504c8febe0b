/*
 * Enables the gyroscope only in the GAME UI state. Each frame it turns the gyro's unbiased y
 * rotation rate into a tilt amount, raising OnTiltLeftRight with that amount above the threshold
 * and OnNonTilt otherwise.
 */
using UnityEngine;

public class TiltDeviceController : MonoBehaviour
{

    public static float ReturnSpeed = 1f;

    public static float CenterCardsScale = 0.1f;
    public static float BetweenCardScale = 0.5f;
    public static float EdgeCardsScale = 1f;

    public static event System.Action<float> OnTiltLeftRight;
    public static event System.Action<float> onTiltUpDown;
    public static event System.Action OnNonTilt;


    float tiltThresholdNormalize = 0.3f;

    float MaxTiltAngle = 0.75f;

    float tiltLeftRightAmount;
    float tiltUpDownAmount;

    public bool debugUI;

    void Start()
    {
        UIManager.OnChangeUIStateEvent += EnableGyro;
    }

    void OnDestroy()
    {
        UIManager.OnChangeUIStateEvent -= EnableGyro;
    }

    void EnableGyro(UIState newState)
    {
        if (newState == UIState.GAME)
        {
            Input.gyro.enabled = true;
        }
        else
        {
            Input.gyro.enabled = false;
        }
    }

    /// <summary>
    /// float.Parse throws FormatException on text that is not a number.
    /// </summary>
    void ChangeInputMaxTiltAngle(string v)
    {
        MaxTiltAngle = float.Parse(v);
    }

    void ChangeInputThresholdNormalize(string v)
    {
        ReturnSpeed = float.Parse(v);
    }

    // Update is called once per frame
    void Update()
    {
        // For example, a rate of 0.5 times 0.75 gives 0.375, above 0.3, so OnTiltLeftRight(0.375)
        // fires. A rate of 0.2 gives 0.15, so OnNonTilt fires, and it fires again on every frame
        // without tilt.
        tiltLeftRightAmount = Input.gyro.rotationRateUnbiased.y * MaxTiltAngle;

        if (Mathf.Abs(tiltLeftRightAmount) > tiltThresholdNormalize)
        {
            if (OnTiltLeftRight != null)
            {
                OnTiltLeftRight.Invoke(tiltLeftRightAmount);
            }
        }
        else
        {
            if (OnNonTilt != null)
                OnNonTilt.Invoke();
        }
    }
}

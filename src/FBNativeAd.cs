/*
 * Loads one Audience Network native ad when the object wakes and fills the assigned UI with it.
 * Awake creates the ad, registers the GameObject and call-to-action button for impressions, wires
 * the callbacks, then requests the ad. On load, the text fields are set at once and the icon and
 * cover images are fetched by coroutines. OnGUI keeps copying the ad's current sprites into the
 * Image fields, which is how the images appear once fetched. OnDestroy disposes the ad.
 */
using AudienceNetwork;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
 
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasRenderer))]
public class FBNativeAd : MonoBehaviour
{
    private NativeAd nativeAd;

    [Header("Text:")]
    public TextMeshProUGUI title;

    public Text socialContext;

    [Header("Images:")]
    public Image coverImage;

    public Image iconImage;

    [Header("Buttons:")]
    public Text callToAction;

    public Button callToActionButton;

    void Awake()
    {
        //Create NativeAd Call FacebookId
        nativeAd = new NativeAd(Constants.FaceBook_NativeAD_ID);
        //Register Ad for impression
        nativeAd.RegisterGameObjectForImpression(gameObject, new Button[] {callToActionButton});
        //Set CallBack
        nativeAd.NativeAdDidLoad = delegate ()
        {
            Debug.Log("Native ad loaded.");
            Debug.Log("Loading images...");
            // The image loads run as coroutines on this component, so disabling or destroying the
            // object stops them.
            StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
            StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
            Debug.Log("Images loaded.");
            // Every UI reference is optional. An unassigned field is skipped, and its value only
            // reaches the log.
            if (title != null)
            {
                title.text = nativeAd.Title;

            }
            Utilities.DebugLog(nativeAd.Title);
            if (socialContext != null)
            {
                socialContext.text = nativeAd.SocialContext;
            }
                Debug.Log("=====: "+ nativeAd.Subtitle);
            Utilities.DebugLog(nativeAd.SocialContext);
            if (callToAction != null)
            {
                callToAction.text = nativeAd.CallToAction;
            }
            Utilities.DebugLog(nativeAd.CallToAction);          

        };

        nativeAd.NativeAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Native ad failed to load with error: " + error);
        };
        nativeAd.NativeAdWillLogImpression = delegate ()
        {
            Debug.Log("Native ad logged impression.");
        };
        nativeAd.NativeAdDidClick = delegate ()
        {
            Debug.Log("Native ad clicked.");
        };

        // Initiate a request to load an ad.
        nativeAd.LoadAd();
    }

    /// <summary>
    /// Runs on every GUI event, reassigning whatever sprites the ad currently holds. The images
    /// therefore pick up the sprites once the load coroutines have set them on the ad.
    /// </summary>
    void OnGUI()
    {
        if (coverImage != null)
        {
            coverImage.sprite = this.nativeAd.CoverImage;
        }

        if (iconImage != null)
        {
            iconImage.sprite = this.nativeAd.IconImage;
        }
    }

    void OnDestroy()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }

        Debug.Log("NativeAdTest was destroyed!");
    }
}

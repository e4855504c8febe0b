/*
 * Starts a remove-ads purchase on click. The isPurchasing flag blocks repeat clicks until the
 * billing plugin reports a finished purchase. With no internet, it plays the prompt trigger
 * instead. Before raising OnClickRemoveAdButton, it subscribes to the remove-ads completion event,
 * which hides this object and any object named "RemoveAds".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VoxelBusters.NativePlugins;

public class OnClickRemoveAds : MonoBehaviour, IPointerClickHandler
{
    private bool hasInternet = false;
    public Animator animator;
    public static event System.Action OnClickRemoveAdButton;

    private bool isPurchasing;

    public void OnPointerClick(PointerEventData eventData)
    {

        if (isPurchasing)
            return;
        isPurchasing = true;
        //Check Internet
        if (!AdController.hasInternet) {
            // The flag is reset here so the player can click again once connected.
            isPurchasing = false;
            //Call Animation To Prompt no internet
            animator.SetTrigger(AnimationHashID.TriggerGameScreenPrompt);

            return;
        }
        Utilities.DebugLog("Perform purchase ad");
        // Each accepted click adds these handlers once. isPurchasing keeps further clicks out
        // until OnDidFinishProductPurchase runs and removes its own handler.
        IAPController.OnFinishPurchasedRemoveAd += DonePurchasing;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;
        //Call purchase Event
        OnClickRemoveAdButton?.Invoke();

    }
    //Call when purchase Completed
    void DonePurchasing()
    {
        //Hide Game Object
        this.gameObject.SetActive(false);
        var obj  =GameObject.Find("RemoveAds");
        if (obj != null) {
            obj.SetActive(false);
        }

        IAPController.OnFinishPurchasedRemoveAd -= DonePurchasing;
    }

    private void OnDidFinishProductPurchase (BillingTransaction _transaction)
    {
        Utilities.DebugLog("did finish product purchase event restore flag to false");
        isPurchasing = false;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductPurchase;
    }
    void OnDisable()
    {
        // Only the remove-ads handler is removed here; the billing handler stays subscribed until
        // a purchase finishes.
        IAPController.OnFinishPurchasedRemoveAd -= DonePurchasing;
    }
}

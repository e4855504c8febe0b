/*
 * Shows a confirmation panel with a message once the billing plugin finishes restoring purchases,
 * and hides it when OK is pressed. The panel starts hidden on each enable. Listeners are added on
 * enable and removed on disable.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;
using TMPro;

public class RestorePurchaseConfirmationUI : MonoBehaviour {
	public GameObject confirmationUI;
	public TextMeshProUGUI message;
	public Button okButton;	

	void OnEnable () {
		confirmationUI.SetActive (false);
		okButton.onClick.AddListener (CloseConfirmationUI);

		VoxelBusters.NativePlugins.Billing.DidFinishRestoringPurchasesEvent +=
			OnDidFinishRestoringPurchases;
	}

	void OnDisable () {
		okButton.onClick.RemoveListener (CloseConfirmationUI);
		VoxelBusters.NativePlugins.Billing.DidFinishRestoringPurchasesEvent -=
			OnDidFinishRestoringPurchases;
	}

	void CloseConfirmationUI () {		
		confirmationUI.SetActive (false);
	}

	void OpenConfirmationUI () {		
		confirmationUI.SetActive (true);
	}

	void OnDidFinishRestoringPurchases (BillingTransaction[] _transactions, string _error) {		
		// The internet check comes first, so without a connection its message is shown even when
		// transactions came back.
		if (!AdController.hasInternet) {
			message.text = "Please Enable Internet Connection!";
			OpenConfirmationUI ();
			return;
		}
		
		// A null array shows nothing, and the error string is never read here.
		if (_transactions != null) {
			if (_transactions.Length > 0)
				message.text = "Your purchase has been restored!";
			else
				message.text = "There were no purchases made on this account";

			OpenConfirmationUI ();
		}	
	}
}

// Stand-in for the VoxelBusters native-plugins package: billing that answers unpaid (a purchase fails, a restore
// finds none) unless a test sets Billing.StandInPays, local notifications kept in a list and logged, and a game
// services sign-in that succeeds as a local user.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static Billing Billing { get; } = new Billing();
		public static NotificationService NotificationService { get; } = new NotificationService();
		public static GameServices GameServices { get; } = new GameServices();
	}

	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

	public class BillingTransaction
	{
		public string ProductIdentifier;
		public eBillingTransactionState TransactionState;
	}

	public class Billing
	{
		/// <summary>
		/// The stand-in store takes payment only when a test sets this; nothing in the game or player sets it.
		/// </summary>
		public static bool StandInPays;

		readonly List<string> m_Purchased = new List<string>();

		public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
		public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

		public void BuyProduct(string productIdentifier)
		{
			BillingTransaction transaction = new BillingTransaction { ProductIdentifier = productIdentifier };
			if (StandInPays)
			{
				m_Purchased.Add(productIdentifier);
				transaction.TransactionState = eBillingTransactionState.PURCHASED;
			}
			else
			{
				transaction.TransactionState = eBillingTransactionState.FAILED;
			}
			Debug.Log("[billing] " + productIdentifier + " " + transaction.TransactionState);
			if (DidFinishProductPurchaseEvent != null)
				DidFinishProductPurchaseEvent(transaction);
		}

		/// <summary>
		/// Restores what was bought in this run.
		/// </summary>
		public void RestorePurchases()
		{
			BillingTransaction[] transactions = m_Purchased.ConvertAll(id => new BillingTransaction
				{ ProductIdentifier = id, TransactionState = eBillingTransactionState.RESTORED }).ToArray();
			Debug.Log("[billing] restored " + transactions.Length);
			if (DidFinishRestoringPurchasesEvent != null)
				DidFinishRestoringPurchasesEvent(transactions, null);
		}
	}

	[Flags]
	public enum NotificationType { Badge = 1, Sound = 2, Alert = 4 }

	public enum eNotificationRepeatInterval { MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public bool HasAction;
			public string AlertAction;
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle;
			public string TickerText;
			public string LargeIcon;
		}

		public string AlertBody;
		public DateTime FireDate;
		public eNotificationRepeatInterval RepeatInterval;
		public string SoundName;
		public IDictionary UserInfo;
		public iOSSpecificProperties iOSProperties;
		public AndroidSpecificProperties AndroidProperties;
	}

	public class NotificationService
	{
		public void RegisterNotificationTypes(NotificationType types) { }

		readonly List<CrossPlatformNotification> m_scheduled = new List<CrossPlatformNotification>();

		public void ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			m_scheduled.Add(notification);
			Debug.Log("[notification] scheduled " + notification.AlertBody + " (" + m_scheduled.Count + " pending)");
		}

		public void CancelAllLocalNotification()
		{
			m_scheduled.Clear();
			Debug.Log("[notification] cancelled all");
		}
	}

	public class GameServices
	{
		public LocalUser LocalUser { get; } = new LocalUser();
	}

	public class LocalUser
	{
		public bool IsAuthenticated { get; private set; }

		public void Authenticate(Action<bool, string> onCompletion)
		{
			IsAuthenticated = true;
			onCompletion(true, null);
		}
	}
}

namespace VoxelBusters.Utility
{
	public static class StringExtensions
	{
		public static string GetPrintableString(this string value) { return value ?? "NULL"; }
	}
}

// The package's logging namespaces, imported by the game but with nothing used from them.
namespace VoxelBusters.DebugPRO { internal class Placeholder { } }
namespace VoxelBusters.DebugPRO.Internal { internal class Placeholder { } }

// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB and GoogleIABManager's events). There is no store here:
// queryInventory lists every product asked for, each with one plain price string (the store's price list is not here);
// every purchase answers unpaid (purchaseFailedEvent). Only a test may make one purchase pay, with GoogleIAB.payNextPurchaseForTest().
// Answers come on a later frame, from the manager's object, as the plug-in's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public class GooglePurchase
	{
		public string productId;
	}

	public static class GoogleIAB
	{
		const string price = "¥120";
		static bool payNext;

		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> list = new List<GoogleSkuInfo>();
			foreach (string sku in skus) list.Add(new GoogleSkuInfo { productId = sku, price = price });
			GoogleIABManager.Later(() => GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), list));
		}

		public static void purchaseProduct(string sku)
		{
			bool pay = payNext;
			payNext = false;
			Debug.Log("GoogleIAB: purchase " + sku + (pay ? " (paid by a test)" : " (unpaid)"));
			if (pay) GoogleIABManager.Later(() => GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku }));
			else GoogleIABManager.Later(() => GoogleIABManager.PurchaseFailed("unpaid", 1));
		}

		// テスト専用: 次の購入一回を支払い済みとして答える
		public static void payNextPurchaseForTest()
		{
			payNext = true;
		}
	}

	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;	// (error, response)

		static GoogleIABManager instance;
		readonly List<Action> answers = new List<Action>();

		internal static void Later(Action answer)
		{
			if (instance == null) instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
			instance.answers.Add(answer);
		}

		void Update()
		{
			List<Action> now = new List<Action>(answers);
			answers.Clear();
			foreach (Action a in now) a();
		}

		internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}
		internal static void PurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}
		internal static void PurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
		}
	}
}

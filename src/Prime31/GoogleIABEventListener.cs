/*
 * Connects Google Play billing to the game. While enabled it listens to the manager's inventory,
 * purchase success and purchase failure events, and on Start it asks for data on every product id
 * in gemMaster. Returned prices are copied into matching gemMasterData entries, which are marked
 * loaded, and the price UI is refreshed. A successful purchase grants the first gem entry whose
 * pid matches; a failure shows an error message.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


namespace Prime31
{
	//Google Play 課金の結果を受け取る
	public class GoogleIABEventListener : MonoBehaviour
	{
		void OnEnable()
		{
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		}

		void OnDisable()
		{
			// Unsubscribing stops the static events from calling a disabled or destroyed listener.
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		}

		//起動時に Bポイント商品（gemMaster の pid）の価格を問い合わせる
		void Start()
		{
			List<string> skus = new List<string>();
			foreach (DataRow i in MainGameControl.self.LoadSQLite("playerDB", "gemMaster", "id > 0").Rows)
			{
				skus.Add((string) i["pid"]);
			}
			GoogleIAB.queryInventory(skus.ToArray());
		}

		//価格がわかったら購入できるようにする
		void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			foreach (GoogleSkuInfo sku in skus)
			{
				foreach (MainGameControl.GemMasterData gem in MainGameControl.self.gemMasterData.Values)
				{
					// Every entry that shares a product id gets the price, not only the first.
					if (gem.pid == sku.productId)
					{
						gem.price = sku.price;
						gem.load = true;
					}
				}
			}
			MainGameControl.self.ResetViewGemPriceUI();
		}

		//課金完了
		void purchaseSucceededEvent(GooglePurchase purchase)
		{
			foreach (MainGameControl.GemMasterData gem in MainGameControl.self.gemMasterData.Values)
			{
				if (gem.pid == purchase.productId)
				{
					MainGameControl.self.RealMoneyBuyCompGemFunc(gem.id);
					// Stops at the first match, so one purchase grants once; an unknown product id
					// grants nothing.
					return;
				}
			}
		}

		void purchaseFailedEvent(string error, int response)
		{
			Debug.Log("purchaseFailedEvent: " + error);
			MainUI.self.PutUpErrorMessage("購入できませんでした");
		}
	}
}

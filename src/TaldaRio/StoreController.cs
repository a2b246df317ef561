/*
 * A lazily created store singleton that survives scene loads. BeginPurchase asks the app store
 * payment system for the pack's product; a returned receipt is kept by product id and sent to the
 * server, while no receipt reports the result at once. OnServerPurchase drops the pending receipt
 * and raises OnStorePurchase with the result and that receipt.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Runs a purchase: the payment system, then the server, which checks the receipt and credits the pack.</summary>
	public class StoreController : MonoBehaviour
	{
		private static StoreController instance;

		public static StoreController Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("StoreController");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<StoreController>();
				}
				return instance;
			}
		}

		public event OnPurchaseFinishedDelegate OnStorePurchase;

		private readonly AppStorePaymentSystem paymentSystem = new AppStorePaymentSystem();
		private readonly Dictionary<string, PaymentReceipt> pending = new Dictionary<string, PaymentReceipt>();

		public void BeginPurchase(string paymentMethod, ISFSObject pack)
		{
			paymentSystem.BeginPurchase(new StoreProduct(pack.GetUtfString("productId"), paymentMethod), (result, receipt) =>
			{
				if (receipt == null)
				{
					RaisePurchase(result, null);
					return;
				}
				// Keyed by product id, so a second purchase of the same product before the answer
				// replaces the first receipt.
				pending[receipt.ProductId] = receipt;
				SFSObject data = SFSObject.NewInstance();
				data.PutUtfString("productId", receipt.ProductId);
				data.PutUtfString("paymentMethod", receipt.PaymentMethod);
				data.PutUtfString("receipt", receipt.Data);
				GameClient.Instance.smartfox.Send(GameClient.Instance.CreateExtensionRequest(GameClient.CMD_PURCHASE, data));
			});
		}

		public void OnServerPurchase(ISFSObject answer)
		{
			string productId = answer.GetUtfString("productId");
			PaymentReceipt receipt;
			if (pending.TryGetValue(productId, out receipt))
			{
				pending.Remove(productId);
			}
			// An unknown product id still raises the event, with a null receipt.
			RaisePurchase(answer.GetUtfString("result"), receipt);
		}

		private void RaisePurchase(string result, PaymentReceipt receipt)
		{
			if (OnStorePurchase != null)
			{
				OnStorePurchase(result, receipt);
			}
		}
	}
}

/*
 * Wraps the store plugin behind one lazily created instance. Begin loads the product list, and
 * ExecutePurchase or ExecuteRestore records the purchase's product id, receipt and signature.
 * ExecuteConsume then consumes the recorded product id, so it needs a successful purchase or
 * restore first. Each step sets paymentStatus to its Execute value and then to Success or Failed
 * before returning. Reset returns every field to its starting value.
 */
using Plugins;

/// <summary>
/// 課金処理。ストアへの購入・消費・復旧を行い、結果を paymentStatus に置く。
/// </summary>
public class GamePay
{
	public enum Status
	{
		None,
		ExecuteForPurchase,
		SuccessForPurchase,
		FailedForPurchase,
		ExecuteForConsume,
		SuccessForConsume,
		FailedForConsume,
		ExecuteForRestore,
		SuccessForRestore,
		FailedForRestore,
	}

	// ストアの応答コード
	public enum Response
	{
		/// <summary>
		/// Each member equals the store's own code, so the cast in ExecutePurchase maps a code
		/// straight to its member. A code with no member here stays an unnamed Response value.
		/// </summary>
		Ok = AppStore.Ok,
		BillingUnavailable = AppStore.BillingUnavailable,
		ItemAlreadyOwned = AppStore.ItemAlreadyOwned,
		ItemNotOwned = AppStore.ItemNotOwned,
	}

	static GamePay _instance;
	public static GamePay instance { get { return _instance ?? (_instance = new GamePay()); } }

	public bool isProductLoad;
	public bool isProduct;
	public Status paymentStatus = Status.None;
	public Response response = Response.Ok;
	// 未完了の購入（購入したが消費していない商品）
	public string purchaseProductId = string.Empty;
	public string purchaseReceipt = string.Empty;
	public string purchaseSignature = string.Empty;

	// 商品情報の取得
	public void Begin()
	{
		isProductLoad = true;
		isProduct = AppStore.LoadProducts();
		isProductLoad = false;
	}

	public void ExecutePurchase(string productId)
	{
		paymentStatus = Status.ExecuteForPurchase;
		int code;
		AppStore.Purchase purchase = AppStore.Buy(productId, out code);
		response = (Response)code;
		// A null purchase leaves the recorded product id, receipt and signature from an earlier
		// purchase as they were.
		if (purchase == null) {
			paymentStatus = Status.FailedForPurchase;
			return;
		}
		SetPurchase(purchase);
		paymentStatus = Status.SuccessForPurchase;
	}

	public void ExecuteConsume()
	{
		paymentStatus = Status.ExecuteForConsume;
		paymentStatus = AppStore.Consume(purchaseProductId) ? Status.SuccessForConsume : Status.FailedForConsume;
	}

	public void ExecuteRestore(string productId)
	{
		paymentStatus = Status.ExecuteForRestore;
		AppStore.Purchase purchase = AppStore.Restore(productId);
		if (purchase == null) {
			paymentStatus = Status.FailedForRestore;
			return;
		}
		SetPurchase(purchase);
		paymentStatus = Status.SuccessForRestore;
	}

	void SetPurchase(AppStore.Purchase purchase)
	{
		purchaseProductId = purchase.productId;
		purchaseReceipt = purchase.receipt;
		purchaseSignature = purchase.signature;
	}

	// 購入情報リセット
	public void Reset()
	{
		paymentStatus = Status.None;
		response = Response.Ok;
		purchaseProductId = string.Empty;
		purchaseReceipt = string.Empty;
		purchaseSignature = string.Empty;
	}
}

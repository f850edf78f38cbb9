/*
 * Shows one of two shop banners, the starter pack until it is unlocked and the boost pack
 * afterward, and fills their price and contents labels on enable once pattern loading has
 * finished. Prices come from the store bridge's localized price for a product id. Item counts come
 * from the purchases manager's pack definition. A click subscribes to transaction completion and
 * starts a purchase. A successful buy while the starter banner shows swaps to the boost banner,
 * then unsubscribes.
 */
using UnityEngine;

public class ShopBoostBannerController : MonoBehaviour
{
	[SerializeField]
	private UILabel starterPackPrice;

	[SerializeField]
	private UILabel boostPackPrice;

	[SerializeField]
	private UILabel starterPackImpulsesAmount;

	[SerializeField]
	private UILabel starterPackShieldsAmount;

	[SerializeField]
	private UILabel starterPackMultipliersAmount;

	[SerializeField]
	private UILabel starterPackCoinsAmount;

	[SerializeField]
	private UILabel starterPackBucksAmount;

	[SerializeField]
	private UILabel boostPackImpulsesAmount;

	[SerializeField]
	private UILabel boostPackShieldsAmount;

	[SerializeField]
	private UILabel boostPackMultipliersAmount;

	[SerializeField]
	private UILabel boostPackCoinsAmount;

	[SerializeField]
	private UILabel boostPackBucksAmount;

	[SerializeField]
	private GameObject starterPack;

	[SerializeField]
	private GameObject boostPack;

	/// <summary>
	/// Picks which starter product id is priced and bought: the limited-offer id while the offer
	/// runs, the regular shop id once it has expired.
	/// </summary>
	[SerializeField]
	private TimerOfferController starterLimitedOfferController;

	private void OnEnable()
	{
		// Until loading completes nothing is set, so the banners keep whatever active state and
		// label text they already had.
		if (PatternSystem.instance != null && PatternSystem.instance.GetLoadingComplete())
		{
			this.starterPack.SetActive(!ShopCharacter.Instance.IsStarterPackUnlocked());
			this.boostPack.SetActive(ShopCharacter.Instance.IsStarterPackUnlocked());
			this.setPrices();
			this.setStarterPackAmounts();
			this.setBoostPackAmounts();
		}
	}

	private void setPrices()
	{
		this.starterPackPrice.text = LabCave.Bridge.getProductLocalizedPrice((!this.starterLimitedOfferController.OfferHasExpired()) ? "com.super.speed.sport.car.racing.packstarter" : "com.super.speed.sport.car.racing.starterpackshop");
		this.boostPackPrice.text = LabCave.Bridge.getProductLocalizedPrice("com.super.speed.sport.car.racing.boostpack");
	}

	private void setStarterPackAmounts()
	{
		// Counts always come from the regular starter pack definition, even while the
		// limited-offer id is the one priced; a pack with 3 shields shows "X3".
		Purchases.Pack packWithId = Purchases.PurchasesManager.Instance.GetPackWithId("com.super.speed.sport.car.racing.starterpackshop");
		this.starterPackImpulsesAmount.text = "X" + packWithId.ImpulsesAmount;
		this.starterPackShieldsAmount.text = "X" + packWithId.ShieldsAmount;
		this.starterPackMultipliersAmount.text = "X" + packWithId.MultipliersAmount;
		this.starterPackBucksAmount.text = "X" + packWithId.BucksAmount;
		this.starterPackCoinsAmount.text = "X" + packWithId.CoinsAmount;
	}

	private void setBoostPackAmounts()
	{
		Purchases.Pack packWithId = Purchases.PurchasesManager.Instance.GetPackWithId("com.super.speed.sport.car.racing.boostpack");
		this.boostPackImpulsesAmount.text = "X" + packWithId.ImpulsesAmount;
		this.boostPackShieldsAmount.text = "X" + packWithId.ShieldsAmount;
		this.boostPackMultipliersAmount.text = "X" + packWithId.MultipliersAmount;
		this.boostPackBucksAmount.text = "X" + packWithId.BucksAmount;
		this.boostPackCoinsAmount.text = "X" + packWithId.CoinsAmount;
	}

	public void OnStarterPackClicked()
	{
		this.buyPack((!this.starterLimitedOfferController.OfferHasExpired()) ? "com.super.speed.sport.car.racing.packstarter" : "com.super.speed.sport.car.racing.starterpackshop");
	}

	public void OnBoostPackClicked()
	{
		this.buyPack("com.super.speed.sport.car.racing.boostpack");
	}

	private void buyPack(string packId)
	{
		// The handler is added even when loading is incomplete and no purchase starts; it is
		// removed only inside onTransactionFinished.
		AppEventHandler.Instance.OnTransactionFinished += this.onTransactionFinished;
		if (PatternSystem.instance.GetLoadingComplete())
		{
			ShopCharacter.instance.buying = true;
			LabCave.Bridge.buyProduct(packId);
		}
	}

	private void onTransactionFinished(bool succeded)
	{
		// A failed transaction or a boost purchase leaves the banners unchanged, but the handler
		// is still removed below.
		if (succeded && this.starterPack.activeSelf)
		{
			this.starterPack.SetActive(false);
			this.boostPack.SetActive(true);
		}
		AppEventHandler.Instance.OnTransactionFinished -= this.onTransactionFinished;
	}
}

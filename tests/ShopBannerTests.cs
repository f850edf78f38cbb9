/*
 * Checks a shop banner that shows either a starter pack or a boost pack, reading prices and
 * amounts from child UILabels by object name. openBanner runs 0.05 seconds of the scene before
 * enabling the banner, so loading has finished. Tests set PlayerPrefs for the unlock state or the
 * offer's start time, click the packs, and look for store purchase lines in the log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopBannerTests : SceneTest {

	private static string label(string name) {
		// First throws if no child label has that name.
		return Scene.Banner.gameObject.GetComponentsInChildren<UILabel>().First(label => label.gameObject.name == name).text;
	}

	private static void openBanner() {
		Scene.Run(0.05f);
		Scene.Banner.gameObject.SetActive(true);
	}

	[Fact]
	public void TheBannerShowsTheStarterPackAtTheOffersPriceUntilItIsUnlocked() {
		openBanner();
		Assert.True(Scene.StarterPack.activeSelf);
		Assert.False(Scene.BoostPack.activeSelf);
		Assert.Equal("0,99 €", label("starterPackPrice"));
		Assert.Equal("4,99 €", label("boostPackPrice"));
		Assert.Equal("X2", label("starterPackImpulsesAmount"));
		Assert.Equal("X3000", label("starterPackCoinsAmount"));
		Assert.Equal("X10", label("boostPackBucksAmount"));

		Scene.Banner.gameObject.SetActive(false);
		// The unlock takes effect when the banner is next enabled, so it is switched off and on
		// again.
		PlayerPrefs.SetInt("StarterPackUnlocked", 1);
		Scene.Banner.gameObject.SetActive(true);
		Assert.False(Scene.StarterPack.activeSelf);
		Assert.True(Scene.BoostPack.activeSelf);
	}

	[Fact]
	public void OnceTheOfferHasExpiredTheShopsStarterPackIsShownAndBought() {
		// The offer's start is set 48 hours back in ticks, so the timed offer has expired and the
		// price and product come from the shop's own starter pack.
		PlayerPrefs.SetString("StarterOfferStart", DateTime.UtcNow.AddHours(-48).Ticks.ToString());
		openBanner();
		Assert.Equal("1,99 €", label("starterPackPrice"));
		Scene.Banner.OnStarterPackClicked();
		Assert.Contains("Store: buy " + Scene.ShopStarterId, Log);
	}

	[Fact]
	public void EnabledBeforeLoadingHasFinishedTheBannerChangesNothing() {
		Scene.Banner.gameObject.SetActive(true);
		// Enabled before any Run, the labels stay unset and the boost pack keeps its state.
		Assert.Null(label("starterPackPrice"));
		Assert.True(Scene.BoostPack.activeSelf);
	}

	[Fact]
	public void AnUnpaidPurchaseLeavesTheBannerAsItIsAndAPaidOneShowsTheBoostPack() {
		openBanner();
		Scene.Banner.OnStarterPackClicked();
		Assert.Contains("Store: buy " + Scene.TimedStarterId, Log);
		Assert.True(ShopCharacter.Instance.buying);
		// With no answer after 1.1 seconds, the starter pack is still shown.
		Scene.Run(1.1f);
		Assert.True(Scene.StarterPack.activeSelf);
		// The banner took its one answer: a later one reaches nothing.
		AppEventHandler.Instance.TransactionFinished(true);
		Assert.True(Scene.StarterPack.activeSelf);

		// The store's answer is paid here, by the test alone.
		Scene.Banner.OnStarterPackClicked();
		AppEventHandler.Instance.TransactionFinished(true);
		Assert.False(Scene.StarterPack.activeSelf);
		Assert.True(Scene.BoostPack.activeSelf);
		Scene.Banner.OnBoostPackClicked();
		Assert.Contains("Store: buy " + Scene.BoostPackId, Log);
	}
}

using System;
using UnityEngine;

// The start: builds the scene, presses play and runs a game until a bomber boss has fought and been
// defeated, then a second one through the player's crash and save-me, then opens the shop banner.
public static class Program {

	public static void Main() {
		Scene.Build();
		Scene.Game.Play();
		Scene.Run(1);
		Console.WriteLine("The thrower launches a bomb");
		Scene.Thrower.LaunchBomb();
		Console.WriteLine("Follower moved to the player's lane: x = " + Scene.Follower.transform.position.x);

		Scene.RunUntil(() => Scene.Bosses.BossHasAppeared);
		Console.WriteLine("Boss appears, game level " + Scene.Bosses.GameLevel + ", x = " + Scene.Boss.transform.position.x + ", " + Scene.Ahead() + " ahead");
		Scene.Run(1);
		Console.WriteLine("Its wheels turn: " + Scene.Boss.gameObject.GetComponentInChildren<BossWheelRotation>().transform.localEulerAngles.x + " degrees; " + Scene.Ahead() + " ahead");
		Scene.RunUntil(() => !Scene.Bosses.BossHasAppeared);
		Console.WriteLine("Boss defeated, game level " + Scene.Bosses.GameLevel);

		Scene.RunUntil(() => Scene.Bosses.BossHasAppeared);
		Scene.Run(5);
		Console.WriteLine("Boss fights at game level " + Scene.Bosses.GameLevel + "; the player crashes");
		Scene.Player.Crash();
		Scene.Run(2);
		Console.WriteLine("Save me");
		Scene.Game.SaveMe();
		Console.WriteLine("Game level " + Scene.Bosses.GameLevel);
		Scene.RunUntil(() => Scene.Bosses.BossHasAppeared);
		Console.WriteLine("Boss is back at game level " + Scene.Bosses.GameLevel + "; the player crashes and the game ends");
		Scene.Player.Crash();
		Scene.Game.EndGame();
		Console.WriteLine("Level reached: " + Scene.Bosses.LevelReachedLastGame);

		Console.WriteLine("Shop banner opens");
		Scene.Banner.gameObject.SetActive(true);
		showBanner();
		Console.WriteLine("Tap the starter pack");
		Scene.Banner.OnStarterPackClicked();
		Scene.Run(2);
		showBanner();
	}

	private static void showBanner() {
		Console.WriteLine("Starter pack shown: " + Scene.StarterPack.activeSelf + ", boost pack shown: " + Scene.BoostPack.activeSelf);
		foreach ( UILabel label in Scene.Banner.gameObject.GetComponentsInChildren<UILabel>() )
			Console.WriteLine("  " + label.gameObject.name + ": " + label.text);
	}
}

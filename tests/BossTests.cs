/*
 * Drives the boss sequence through the shared Scene and judges it by game state and by the order
 * of lines printed to the log. Each test forces a boss with probability 100, starts play, then
 * advances simulated time with Run or RunUntil. It then checks the boss's position, the level
 * counters, whether patterns spawn items, and the printed lines. StartBoss and StartFight from the
 * base class carry a test up to the boss's appearance or to the start of its fight.
 */
using UnityEngine;
using Xunit;

public class BossTests : SceneTest {

	[Fact]
	public void ABossAppearsOnTheMiddleLaneAheadOnceTheFirstTimeHasPassed() {
		Scene.Bosses.BossAppearanceProbability = 100;
		// The player starts at x 2, so the boss later standing at x 0 shows that it does not take
		// the player's lane.
		Scene.Player.transform.position = new Vector3(2, 0, 0);
		Scene.Game.Play();
		Scene.Run(4.9f);
		Assert.False(Scene.Bosses.BossIsOnScene);
		Assert.True(Scene.RunUntil(() => Scene.Bosses.BossHasAppeared));
		Assert.Contains("Analytics: Game / Level1 / End_ftue", Log);
		// While the boss is present, patterns stop instantiating items.
		Assert.False(PatternSystem.Instance.ShouldInstantiateItems);
		Assert.Equal(0, Scene.Boss.transform.position.x);
		Assert.Equal(40, Scene.Ahead(), 3);
	}

	[Fact]
	public void NoBossComesDuringTheTutorialNorWhileAComplexPatternIsMade() {
		Scene.Bosses.BossAppearanceProbability = 100;
		PlayerPrefs.SetInt("LoadTutorial", 1);
		Scene.Game.Play();
		Scene.Run(10);
		Assert.False(Scene.Bosses.BossIsOnScene);

		// With the tutorial off but a complex pattern in progress, the boss is counted as on scene
		// yet has not appeared, so it waits.
		PlayerPrefs.SetInt("LoadTutorial", 0);
		PatternSystem.Instance.IsMakingComplexPattern = true;
		Scene.Run(5.1f);
		Assert.True(Scene.Bosses.BossIsOnScene);
		Assert.False(Scene.Bosses.BossHasAppeared);

		// A tutorial that starts loading meanwhile cancels it.
		PlayerPrefs.SetInt("LoadTutorial", 1);
		PatternSystem.Instance.IsMakingComplexPattern = false;
		Scene.Run(0.1f);
		Assert.False(Scene.Bosses.BossIsOnScene);
		Assert.DoesNotContain("Level1 / End", Log);
	}

	[Fact]
	public void TheBomberBossFightsFleesLeavesItsRewardAndIsDefeated() {
		StartBoss();
		Assert.True(Scene.RunUntil(() => Log.Contains("BossMusic")));
		// The boss is 19 to 20 ahead when its music starts and 14 to 15 ahead at the fight's
		// start, then keeps that distance for 5 seconds.
		Assert.InRange(Scene.Ahead(), 19, 20);
		Assert.True(Scene.RunUntil(() => Log.Contains("Level1_Boss / Start")));
		float held = Scene.Ahead();
		Assert.InRange(held, 14, 15);
		Scene.Run(5);
		Assert.Equal(held, Scene.Ahead(), 3);

		Assert.True(Scene.RunUntil(() => !Scene.Bosses.BossHasAppeared));
		string[] story = { "Music plays BossMusic", "Game / Level1_Boss / Start_ftue", "BombModel animator: OnBombLaunched", "Game / Level1_Boss / End_ftue",
			"Music plays MainMusic", "Effects plays FleeFromPlayer", "Sparkles particles play", "Game / Level2 / Start_ftue" };
		// Compares first occurrences in pairs. A missing line gets index -1 and fails the check
		// where it is the later one, and the message names that line.
		for ( int i = 1; i < story.Length; i++ )
			Assert.True(Log.IndexOf(story[i - 1]) < Log.IndexOf(story[i]), story[i]);
		Assert.Equal(4, Count("BombModel animator: OnBombLaunched"));
		// The reward is read through the private field rewardInstance.
		Assert.Equal(50, Field<GameObject>(Scene.Boss, "rewardInstance").GetComponent<VerticalCoins>().Value);
		Assert.True(PatternSystem.Instance.ShouldInstantiateItems);
	}

	[Fact]
	public void LevelsCountTheBossesAndTheLevelReachedIsKeptUntilTheNextPlay() {
		StartBoss();
		Assert.Equal(1, Scene.Bosses.GameLevel);
		Assert.True(Scene.RunUntil(() => !Scene.Bosses.BossHasAppeared));
		Assert.Equal(2, Scene.Bosses.GameLevel);
		// The level reached is reported after EndGame and cleared by the next Play.
		Scene.Game.EndGame();
		Assert.Equal("Level2", Scene.Bosses.LevelReachedLastGame);
		Scene.Game.Play();
		Assert.Equal("", Scene.Bosses.LevelReachedLastGame);

		// A crash during the second fight records Boss1, brings back the main music and resets the
		// level to 1.
		Assert.True(Scene.RunUntil(() => Count("Level1_Boss / Start") == 2));
		Scene.Player.Crash();
		Scene.Game.EndGame();
		Assert.Equal("Boss1", Scene.Bosses.LevelReachedLastGame);
		Assert.EndsWith("Music plays MainMusic", Log.Trim());
		Assert.False(Scene.Bosses.BossHasAppeared);
		Assert.Equal(1, Scene.Bosses.GameLevel);
	}

	[Fact]
	public void WhenThePlayerDiesTheBossStops() {
		StartFight();
		Scene.Run(3);
		Scene.Player.Crash();
		Scene.Run(0.5f);
		// Once the crash has settled, 20 more seconds must print nothing and must not move the
		// boss.
		int printed = Log.Length;
		float lane = Scene.Boss.transform.position.x;
		Scene.Run(20);
		Assert.Equal(printed, Log.Length);
		Assert.Equal(lane, Scene.Boss.transform.position.x);
		Assert.True(Scene.Bosses.BossHasAppeared);
	}

	[Fact]
	public void SaveMeAbortsTheBossAndBringsItBackAtTheSameLevel() {
		StartFight();
		Scene.Player.Crash();
		int printed = Log.Length;
		Scene.Game.SaveMe();
		// Only output printed after SaveMe is searched.
		Assert.Contains("Music plays MainMusic", Log.Substring(printed));
		Assert.False(Scene.Bosses.BossIsOnScene);
		Assert.Equal(1, Scene.Bosses.GameLevel);
		Assert.False(PatternSystem.Instance.ShouldInstantiateItems);
		// The boss comes back between 2.9 and 3.1 seconds after SaveMe.
		Scene.Run(2.9f);
		Assert.False(Scene.Bosses.BossHasAppeared);
		Scene.Run(0.2f);
		Assert.True(Scene.Bosses.BossHasAppeared);
		Assert.True(Scene.RunUntil(() => Count("Level1_Boss / Start") == 2));
	}

	[Fact]
	public void ABossSavedFromWhileApproachingStartsOnceWhenItIsBack() {
		StartBoss();
		Scene.Player.Crash();
		Scene.Game.SaveMe();
		Assert.True(Scene.RunUntil(() => Log.Contains("Level1_Boss / Start")));
		// After the return, the fight starts once and only one bomb has been launched.
		Scene.Run(2.1f);
		Assert.Equal(1, Count("Level1_Boss / Start"));
		Assert.Equal(1, Count("BombModel animator: OnBombLaunched"));
	}
}

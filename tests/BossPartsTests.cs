using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossPartsTests : SceneTest {

	private static GameObject activeBoss() {
		Scene.Run(0.05f);
		Scene.Boss.gameObject.SetActive(true);
		Scene.Run(0.05f);
		return Scene.Boss.gameObject;
	}

	private static List<GameObject> thrownBombs() {
		return Field<List<GameObject>>(Scene.Thrower.GetComponent<Pull>(), "pooledObjects");
	}

	[Fact]
	public void TheLauncherArmsABombAtItsLaunchPositionAndLaunchesItWhenOrdered() {
		BombLauncher launcher = activeBoss().GetComponent<BombLauncher>();
		launcher.StartBehaviour();
		GameObject bomb = Field<GameObject>(launcher, "bomb");
		Assert.Same(Field<Transform>(launcher, "launchPosition"), bomb.transform.parent);
		Assert.Contains("BombModel animator: OnBombArmed\nLauncher animator: OnBombArmed", Log);
		launcher.transform.position = new Vector3(2, 0, 30);
		Assert.Equal(30, bomb.transform.position.z);

		// Ordered while arming, it goes as soon as the bomb is armed.
		launcher.OrderBombLaunching();
		Assert.NotNull(bomb.transform.parent);
		Scene.Run(0.45f);
		Assert.Null(bomb.transform.parent);
		Assert.Contains("BombModel animator: OnBombLaunched", Log);

		// Ordered when armed, it goes at once.
		Scene.Run(0.85f);
		GameObject next = Field<GameObject>(launcher, "bomb");
		Assert.NotSame(bomb, next);
		launcher.OrderBombLaunching();
		Assert.Null(next.transform.parent);

		Scene.Run(0.45f);
		GameObject held = Field<GameObject>(launcher, "bomb");
		launcher.StopBehaviour();
		Assert.EndsWith("Launcher animator: OnBombLaunched", Log.Trim());
		Scene.Run(0.45f);
		Assert.False(held.activeSelf);
		Assert.True(bomb.activeSelf);
	}

	[Fact]
	public void TheThrowerPutsAnotherBombAtItsLaunchPositionEachTime() {
		Scene.Run(0.05f);
		Scene.Thrower.transform.position = new Vector3(2, 0, 10);
		Scene.Thrower.LaunchBomb();
		Scene.Thrower.LaunchBomb();
		Assert.Equal(2, thrownBombs().Count);
		Assert.All(thrownBombs(), bomb => {
			Assert.True(bomb.activeSelf);
			Assert.Null(bomb.transform.parent);
			Assert.Equal(10, bomb.transform.position.z);
		});
		// A bomb that is back in the pool is given again.
		thrownBombs()[0].SetActive(false);
		Scene.Thrower.LaunchBomb();
		Assert.Equal(2, thrownBombs().Count);
	}

	[Fact]
	public void RandomMovementChangesLanesOnThePlayersLaneByChanceAndStopsWhenTold() {
		GameObject boss = activeBoss();
		RandomMovementBehaviour random = boss.GetComponent<RandomMovementBehaviour>();
		Scene.Set(random, "changeLaneProbabilityOnPlayersLane", 0f);
		random.InitBehaviour();
		Scene.Run(10);
		Assert.Equal(0, boss.transform.position.x);

		// Off the player's lane it changes until it stands on it.
		Scene.Player.transform.position = new Vector3(-2, 0, 0);
		Scene.Run(60);
		Assert.Equal(-2, boss.transform.position.x);
		Scene.Set(random, "changeLaneProbabilityOnPlayersLane", 1f);
		random.StopBehaviour();
		Scene.Run(10);
		Assert.Equal(-2, boss.transform.position.x);
	}

	[Fact]
	public void TheFollowerMovesToThePlayersLaneAfterItsDelay() {
		Scene.Run(0.45f);
		Assert.Equal(-2, Scene.Follower.transform.position.x);
		Scene.Run(0.3f);
		Assert.Equal(0, Scene.Follower.transform.position.x);

		Scene.Player.transform.position = new Vector3(0.2f, 0, 0);
		Scene.Run(1);
		Assert.Equal(0, Scene.Follower.transform.position.x);

		Scene.Set(Scene.Follower, "copyMovementDelay", 0f);
		Scene.Player.transform.position = new Vector3(2.1f, 0, 0);
		Scene.Run(0.25f);
		Assert.Equal(2, Scene.Follower.transform.position.x);
	}

	[Fact]
	public void TheWheelsTurnEverySecondFrameAndStartAgainPastAFullTurn() {
		Transform wheel = activeBoss().GetComponentInChildren<BossWheelRotation>().transform;
		Scene.Run(0.05f);
		Assert.Equal(25.2, wheel.localEulerAngles.x, 3);
		Scene.Run(0.05f);
		Assert.Equal(25.2, wheel.localEulerAngles.x, 3);
		Scene.Run(1.35f);
		Assert.Equal(360, wheel.localEulerAngles.x, 3);
		Scene.Run(0.1f);
		Assert.Equal(0, wheel.localEulerAngles.x);
	}

	[Fact]
	public void TheBombsShadowShowsNearTheGroundWhileABossIsOn() {
		Scene.Run(0.05f);
		Scene.Thrower.LaunchBomb();
		GameObject bomb = thrownBombs()[0];
		MeshRenderer shadow = bomb.GetComponentInChildren<MeshRenderer>();
		bomb.transform.position = new Vector3(0, 1, 0);
		Scene.Run(0.05f);
		Assert.True(shadow.enabled);

		StartBoss();
		Assert.False(shadow.enabled);
		bomb.transform.position = new Vector3(0, 0.25f, 0);
		Scene.Run(0.05f);
		Assert.True(shadow.enabled);
	}
}

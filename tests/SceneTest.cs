/*
 * Base for scene tests. The constructor sends console output to a StringWriter and rebuilds the
 * scene, so Log holds everything printed since the test began. Parallel runs are turned off
 * because Console and Scene are shared.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene afresh and reads what the game prints.
public abstract class SceneTest {

	private StringWriter log = new StringWriter();

	protected SceneTest() {
		Console.SetOut(log);
		Scene.Build();
	}

	protected string Log { get { return log.ToString(); } }

	protected int Count(string text) {
		// Splitting "a b a" on "a" gives three parts, so the count is 2.
		return Log.Split(text).Length - 1;
	}

	protected static T Field<T>(object target, string name) {
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	protected void StartBoss() {
		Scene.Bosses.BossAppearanceProbability = 100;
		Scene.Game.Play();
		Assert.True(Scene.RunUntil(() => Scene.Bosses.BossHasAppeared));
	}

	protected void StartFight() {
		StartBoss();
		Assert.True(Scene.RunUntil(() => Log.Contains("_Boss / Start")));
	}
}

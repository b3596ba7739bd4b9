/*
 * Boots the splash scene with two splash controllers on one camera: after one frame exactly one
 * prices, achievements and audio control must exist, and after Engine.Run(1f) the level "Start"
 * must be loaded, with the shared objects still found and Engine.errors empty.
 */
using UnityEngine;
using Xunit;

public class BootTests : EngineTest
{
	[Fact]
	public void SplashMakesSharedObjectsOnceThenLoadsStart()
	{
		GameObject camera = MainCamera();
		// Two splash controllers: the second Start finds the objects that the first made.
		foreach (StingerControl stinger in new StingerControl[] { camera.AddComponent<StingerControl>(), camera.AddComponent<StingerControl>() })
		{
			stinger.splashScreen = new Texture2D(1024, 512, TextureFormat.RGB24, false);
			stinger.splashBack = new Texture2D(1600, 900, TextureFormat.RGB24, false);
		}

		Engine.Frame();
		// A second copy made by the other controller would fail these checks.
		Assert.Single(Object.FindObjectsOfType(typeof(PricesControl)));
		Assert.Single(Object.FindObjectsOfType(typeof(AchievementsControl)));
		Assert.Single(Object.FindObjectsOfType(typeof(AudioControl)));
		Assert.NotNull(GameObject.Find("Achievements"));

		Engine.Run(1f);
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Achievements"));
		Assert.NotNull(GameObject.Find("PricesControl"));
		Assert.Empty(Engine.errors);
	}
}

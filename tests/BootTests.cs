/*
 * Boots the game once and checks the loaded scenes, the default car, and the stub plug-ins that
 * start-up initialises.
 */
using UnityEngine;
using Xunit;

public class BootTests : World
{
	[Fact]
	public void BootLoadsTheMainSceneAfterTheDownloadThenTheScenesWithTheBarAtSevenEighths()
	{
		float progress = -1f;
		// Recorded when Main reports its start done, so 0.875 is the bar's value at that moment.
		Main.onStartDone += () => progress = Loading.instance.progress;

		Boot();

		Assert.Equal(0.875f, progress, 3);
		Assert.Equal(new[] { "Main", "Loading", "PlayerMeshPool", "PickupPool", "Cars", "Audio", "Chunks", "Game", "UI", "DevMenu" }, Application.loadedLevels);
		Assert.Equal((int)PlayerCarId.Hatchback, PersistentData.garage.selectedCar);
		Assert.Single(FlurryAndroid.sessions);
		Assert.Equal("app", ChartboostAndroid.appId);
		Assert.True(FacebookAndroid.initialised);
		Assert.True(GameCircle.initialised);
	}
}

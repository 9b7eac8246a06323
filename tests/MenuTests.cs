using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void SplashLoadsTheMainMenuOnAnyKey() {
		Assert.Equal("splash", Application.loadedLevelName);
		Run("frame 3");
		Assert.Equal("splash", Application.loadedLevelName);
		Run("key Space");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.True(Drawn("playButton"));
		Assert.True(Drawn("settingsButton"));
		Assert.Empty(Host.Errors);
	}
}

using UnityEngine;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void MenuStartSetsDefaultsAndPlaysIntro () {
		Assert.Equal (6f, PlayerPrefs.GetFloat ("mouseSense"));
		Assert.Equal (90f, PlayerPrefs.GetFloat ("fov"));
		Assert.Equal (1, PlayerPrefs.GetInt ("tft_room01"));
		Assert.Contains ("sound: MenuCamera menu_intro", heard);
		Assert.Contains ("New Travel", Labels ());
	}
}

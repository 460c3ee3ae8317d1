/*
 * Exercises the main menu through simulated clicks at fixed screen coordinates. It checks what the
 * menu writes to PlayerPrefs, the audio mixer, the quality level and the screen. Each test begins
 * on a freshly written prefs file, so the first assertions read the defaults the menu stores on
 * start.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void MenuStartKeepsSavedSettingsAndClearsWhatALevelLeft () {
		// The defaults the menu stores on start are sensitivity 6, fov 90 and the first chapter
		// unlocked.
		Assert.Equal (6f, PlayerPrefs.GetFloat ("mouseSense"));
		Assert.Equal (90f, PlayerPrefs.GetFloat ("fov"));
		Assert.Equal (1, PlayerPrefs.GetInt ("tft_room01"));
		Assert.Contains ("sound: MenuCamera menu_intro", heard);
		Chapter (2);
		// Changes left by a level in play: the fov, the finished flag and the gravity. After that,
		// Escape opens the pause menu and 15 26 goes back to the menu.
		PlayerPrefs.SetFloat ("fov", 70);
		PlayerPrefs.SetInt ("finished", 1);
		Physics.gravity = Vector3.up;
		Run ("press Escape", "wait 0.1", "click 15 26", "wait 0.1");
		Assert.Contains ("loaded tft_start", heard);
		Assert.Null (Engine.Find ("Player"));
		Assert.Null (Engine.Find ("Gun"));
		// The changed fov is kept, while gravity and time scale return to normal values.
		Assert.Equal (70f, PlayerPrefs.GetFloat ("fov"));
		Assert.Equal (new Vector3 (0, -9.81f, 0), Physics.gravity);
		Assert.Equal (1f, Time.timeScale);
		Assert.Contains ("sound: MenuCamera menu_outro", heard);
	}

	[Fact]
	public void NewTravelClearsCountersAndLoadsTheFirstChapter () {
		PlayerPrefs.SetInt ("finished", 1);
		PlayerPrefs.SetInt ("respawnCounter", 3);
		// 7 18 is New Travel. It zeroes the finished and respawn counters before loading the first
		// chapter.
		Run ("click 7 18");
		Assert.Contains ("loaded tft_room01", heard);
		Assert.Equal (0, PlayerPrefs.GetInt ("finished"));
		Assert.Equal (0, PlayerPrefs.GetInt ("respawnCounter"));
	}

	[Fact]
	public void LoadTravelListsUnlockedChaptersAndChapterThirteenByItsOwnFlag () {
		// Only tft_core02 is set beyond the start default, and that is enough to list chapter 12.
		// Chapter 13 stays hidden until its own tft_core03 flag is set.
		PlayerPrefs.SetInt ("tft_core02", 1);
		Run ("click 3 20");
		Assert.Contains ("01 - A Strange Place", Labels ());
		Assert.Contains ("12 - Dawn", Labels ());
		Assert.DoesNotContain ("02 - Puzzle Gun", Labels ());
		Assert.DoesNotContain ("13 - The Machine", Labels ());
		PlayerPrefs.SetInt ("tft_core03", 1);
		// 30 29 is the slot Play.Chapter clicks for k = 12: column 30 because k ≥ 7, row 5 + 2 *
		// 12 = 29.
		Run ("click 30 29");
		Assert.Contains ("loaded tft_core03", heard);
	}

	/// <summary>
	/// Joins the value of every toggle control, in the order GUI lists them, with |.
	/// </summary>
	string Toggles () { return string.Join ("|", GUI.controls.FindAll (c => c.kind == "toggle").ConvertAll (c => c.value)); }

	[Fact]
	public void SettingsOpenWithSavedValuesApplyStoresAndCancelDiscards () {
		// Inverted on, then Cancel: nothing is stored and the panel reopens as saved.
		Run ("click 3 22", "click 19.2 25.5", "click 28 32", "click 3 22");
		// Cancel stored nothing, so reopening shows the toggles as saved.
		Assert.Equal ("True|False|False", Toggles ());
		Assert.Equal (0, PlayerPrefs.GetInt ("inverted"));
		// Full screen off, inverted and subtitles on, fov 80, sensitivity 7, music silent,
		// the first quality level and the first resolution, then Apply.
		Run ("click 19.2 21.5", "click 19.2 25.5", "click 19.2 30.5", "click 23 23.1", "click 24 24.1", "click 21 27.1", "click 17 18.5", "click 17 20.5", "click 20 20.5", "click 24 32");
		// The sliders, dropdowns and Apply click have been stored to the prefs.
		Assert.Equal (80f, PlayerPrefs.GetFloat ("fov"));
		Assert.Equal (7f, PlayerPrefs.GetFloat ("mouseSense"));
		Assert.Equal (1, PlayerPrefs.GetInt ("inverted"));
		Assert.Equal (1, PlayerPrefs.GetInt ("subtitles"));
		Get<MainMenu> ("MainCamera").masterMixer.GetFloat ("mscVol", out float music);
		// -80 is the mixer value the music slider writes at its silent end.
		Assert.Equal (-80f, music);
		Assert.Equal (0, QualitySettings.GetQualityLevel ());
		// The first resolution is 1280x720, and it is windowed because full screen was switched
		// off.
		Assert.Equal ((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
		// After a restart the panel opens with the saved subtitles.
		Program.Start (prefs);
		Run ("wait 0.1", "click 3 22");
		Assert.Equal ("True|True|True", Toggles ());
	}

	[Fact]
	public void ControlsAndAnchievementsShowTheirTextAndExitQuits () {
		// 3 24 shows the controls. 3 26 replaces them with the achievements, and 3 30 quits, which
		// sets Engine.quit and logs the quit.
		Run ("click 3 24");
		Assert.Contains ("Green gun (if available)", Labels ());
		Run ("click 3 26");
		Assert.Contains ("Anchievements", Labels ());
		Assert.DoesNotContain ("Green gun (if available)", Labels ());
		Run ("click 3 30");
		Assert.True (Engine.quit);
		Assert.Contains ("quit", heard);
	}
}

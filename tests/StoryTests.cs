/*
 * Checks the story events: a dialogue trigger and its timed lines, death cutting a dialogue short,
 * the opening of a new game, the Lestrade encounter cutscene and the level transition. Each timing
 * is traced as a sum of waits from the trigger. Results are read from the heard log, the on-screen
 * labels and objects found by name.
 */
using UnityEngine;
using Xunit;

public class StoryTests : Play {

	const string firstLine = "Can you hear me? Walk on down the corridor.";

	[Fact]
	public void DialoguePlaysItsLinesInOrderWaitsAndIsGoneAfterTheLast () {
		Chapter (2);
		Place (0, 9);
		Assert.Contains ("sound: DialogueEvent dlg_lestrade_01", heard);
		// Subtitles are off unless the prefs set them, so the line's text is not shown.
		Assert.DoesNotContain (firstLine, Labels ());
		Run ("wait 1.8");
		Assert.DoesNotContain ("sound: Walker(Clone) dlg_walker_01", heard);
		Run ("wait 0.2");
		// The walker's reply starts between 1.8 and 2.0 s after entering.
		Assert.Contains ("sound: Walker(Clone) dlg_walker_01", heard);
		Run ("wait 2.2");
		Assert.DoesNotContain ("sound: DialogueEvent dlg_lestrade_02", heard);
		Run ("wait 0.3");
		// Lestrade's second line starts between 4.2 and 4.5 s: 2.0 + 2.2 and then 0.3 more.
		Assert.Contains ("sound: DialogueEvent dlg_lestrade_02", heard);
		Run ("wait 1.6");
		// 1.6 s later the trigger object itself has been destroyed.
		Assert.Null (Engine.Find ("DialogueEvent"));
	}

	[Fact]
	public void DeathStopsTheDialogueAndTheMachineAndHidesTheSubtitle () {
		PlayerPrefs.SetInt ("subtitles", 1);
		Chapter (2);
		Assert.True (Get<AudioSource> ("Machine").isPlaying);
		Place (0, 9);
		Assert.Contains (firstLine, Labels ());
		// Dying at (7, 22) hides the subtitle and stops the dialogue and the machine audio. The
		// walker line still due after that never plays.
		Place (7, 22);
		Assert.DoesNotContain (firstLine, Labels ());
		Assert.False (Get<AudioSource> ("DialogueEvent").isPlaying);
		Assert.False (Get<AudioSource> ("Machine").isPlaying);
		Run ("wait 3");
		Assert.DoesNotContain ("sound: Walker(Clone) dlg_walker_01", heard);
	}

	[Fact]
	public void OpeningFadesInStartsItsAnimationAndSpawnsThePlayerAt26Seconds () {
		Run ("click 7 18", "wait 0.02");
		Material plane = Get<Renderer> ("FadeOutPlane").material;
		// 7 18 starts a new game, which opens silent and behind an opaque plane.
		Assert.Equal ((0f, 1f), (AudioListener.volume, plane.color.a));
		Run ("wait 3.1");
		Assert.Contains ("sound: OpeningCamera crowd", heard);
		Run ("wait 5");
		// About 8.1 s in, the volume and the plane's alpha are both halfway.
		Assert.Equal (0.5f, AudioListener.volume, 1);
		Assert.Equal (0.5f, plane.color.a, 1);
		Run ("wait 9");
		// By about 17 s the fade is over and the opening animation runs, but no player exists yet.
		Assert.Contains ("animation: OpeningCamera animation_opening", heard);
		Assert.InRange (AudioListener.volume, 0.99f, 1);
		Assert.Equal (0f, plane.color.a);
		Assert.Null (Engine.Find ("Player"));
		Run ("wait 9");
		// By about 26.1 s (0.02 + 3.1 + 5 + 9 + 9) the player stands at the origin and the opening
		// camera is gone.
		Assert.Equal (new Vector3 (0, 1, 0), Find ("Player").position);
		Assert.Null (Engine.Find ("OpeningCamera"));
	}

	[Fact]
	public void EncounterTakesControlWhileItsLogPlaysThenHandsItBackAtCutWalker () {
		Chapter (2);
		Place (-7, 54);
		// Reaching (-7, 54) removes Lestrade and the trigger and starts the first synced
		// animation.
		Assert.Null (Engine.Find ("Lestrade"));
		Assert.Null (Engine.Find ("EncounterTrigger"));
		Assert.Contains ("animation: cut_lestrade enc_lestrade_01Sync", heard);
		Vector3 held = Find ("Player").position;
		Run ("axis Vertical 1", "hold Zoom", "press Escape", "press Fire1", "wait 1", "axis Vertical 0", "release Zoom");
		// During the cutscene walking, zoom, pause and firing are all ignored.
		Assert.Equal (held, Find ("Player").position);
		Assert.Equal (90, Camera.main.fieldOfView, 1);
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (Engine.Find ("GravitySphere"));
		Run ("wait 1.5");
		Assert.Contains ("animation: cut_walker enc_walker_01Sync", heard);
		Run ("wait 0.6");
		// At about 2.5 s the walker cut starts. By about 3.1 s the player stands at local (-7, 1,
		// 57) with walking, zoom, pause and the gun given back.
		Assert.Equal (new Vector3 (-7, 1, 57 + 2 * Scenes.length), Find ("Player").position);
		Assert.True (Get<GravityWalker> ("Player").enabled && Get<MouseLook> ("MainCamera").canZoom && Get<PauseMenu> ("MainCamera").canPause);
		Assert.NotNull (Engine.Find ("Gun"));
		Assert.Contains ("animation: cut_lestrade enc_lestrade_02Sync", heard);
		Assert.Contains ("sound: cut_lestrade enc_lestrade_02", heard);
	}

	[Fact]
	public void TransitionUnlocksAndLoadsTheNextChapterWithTheLoadingPicture () {
		Chapter (1);
		// The player is placed 1.8 units before the end of chapter 1, and frames run until the
		// next level loads.
		Find ("Player").position = new Vector3 (0, 1, 2 * Scenes.length - 1.8f);
		while (!heard.Contains ("loaded tft_laboratory01")) Run ("wait 0.02");
		// The loading picture's label is shown, and the next chapter's flag has been unlocked.
		Assert.Contains ("loading", Labels ());
		Assert.Equal (1, PlayerPrefs.GetInt ("tft_laboratory01"));
	}
}

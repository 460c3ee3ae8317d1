/*
 * Tests the player set-up and controls: the GameController spawning player and gun, gun levels,
 * walking, sprint, jump, crouch, mouse look, zoom and the pause menu. After each simulated input
 * sequence, player and gun objects are read back by name. Distances in chapter 2 are taken as
 * local z by subtracting 2 * Scenes.length.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play {

	[Fact]
	public void LevelStartMakesTheControllerSpawnsThePlayerAndKeepsThemThroughALoad () {
		Chapter (1);
		Assert.NotNull (GameController.instance);
		// Chapter 1 spawns the player at its start, z = Scenes.length.
		Assert.Equal (new Vector3 (0, 1, Scenes.length), Find ("Player").position);
		// Gun level 0: green and yellow, but switched off.
		Gun gun = Get<Gun> ("Gun");
		Assert.True (gun.greenAvail && gun.yellowAvail && !gun.redAvail);
		Assert.False (gun.canShoot);
		Assert.False (gun.GetComponent<Renderer> ().enabled);
		GameObject player = Engine.Find ("Player");
		// Reaching local z 74.5 in chapter 1 loads the next level. The very same player and gun
		// objects carry over.
		Place (0, 74.5f);
		Assert.Contains ("loaded tft_laboratory01", heard);
		Assert.Same (player, Engine.Find ("Player"));
		Assert.Same (gun, Get<Gun> ("Gun"));
	}

	[Fact]
	public void GunLevelsUnlockGreenThenYellowThenRed () {
		Chapter (2);
		Assert.True (Get<Gun> ("Gun").yellowAvail && Get<Gun> ("Gun").canShoot);
		foreach (int level in new[] { 1, 3 }) {
			// The gun is destroyed and a frame is waited, so SpawnPlayer builds a new one for the
			// set level. Level 1 gives green only, and level 3 gives all three colours.
			Object.Destroy (Engine.Find ("Gun"));
			Run ("wait 0.02");
			GameController.instance.gunLevel = level;
			GameController.instance.SpawnPlayer ();
			Gun gun = Get<Gun> ("Gun");
			Assert.Equal ((true, level == 3, level == 3, true), (gun.greenAvail, gun.yellowAvail, gun.redAvail, gun.canShoot));
			// Yellow spheres only where yellow is unlocked.
			Run ("wait 0.02", "press Fire1", "wait 0.1");
			Assert.Equal (level == 3, Engine.Find ("GravitySphere") != null);
			// Fire2 clears any sphere before the next level is tried.
			Run ("press Fire2");
		}
	}

	[Fact]
	public void WalkingFollowsTheViewSprintRunsAndFootstepsSound () {
		Chapter (2);
		Run ("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 0.3");
		float walked = Find ("Player").position.z - 2 * Scenes.length;
		// One second at Vertical 1 plus 0.3 s of coasting covers 3.5 to 4.5 units.
		Assert.InRange (walked, 3.5f, 4.5f);
		Assert.Contains ("sound: Footsteps footstep", heard);
		Run ("hold Sprint", "axis Vertical 1", "wait 1", "axis Vertical 0", "release Sprint", "wait 0.3");
		// The same run with Sprint adds 7 to 8.5 units, about twice the walking distance.
		Assert.InRange (Find ("Player").position.z - 2 * Scenes.length - walked, 7, 8.5f);
		// A quarter turn to the right: Vertical now walks along +x.
		Run ("axis Mouse X 1", "wait 0.3", "axis Mouse X 0", "wait 1", "axis Vertical 1", "wait 1", "axis Vertical 0", "wait 0.3");
		// After the turn the same input moves the player along x by 3.5 to 4.5 units.
		Assert.InRange (Find ("Player").position.x, 3.5f, 4.5f);
	}

	[Fact]
	public void JumpOnlyFromTheGroundAndCrouchWaitsForHeadroom () {
		Chapter (2);
		float top = 0;
		// The second Jump comes 0.4 s in, while the player is in the air, and must add no height.
		Run ("press Jump", "wait 0.4", "press Jump");
		// Clamp uses the running top as its lower bound, so top keeps the highest y seen, capped
		// at 10. Over one second it must stay between 2 and 2.4.
		for (int i = 0; i < 50; i++, Run ("wait 0.02"))
			top = Mathf.Clamp (Find ("Player").position.y, top, 10);
		Assert.InRange (top, 2, 2.4f);
		Run ("hold Crouch", "wait 0.5");
		CapsuleCollider body = Get<CapsuleCollider> ("Player");
		// Crouching shrinks the capsule from 2 to about 1.
		Assert.InRange (body.height, 1, 1.1f);
		GameObject roof = new GameObject ("Roof");
		roof.AddComponent<BoxCollider> ().size = new Vector3 (4, 0.2f, 4);
		// A roof 0.8 units above the player's centre leaves no headroom, so the capsule stays
		// crouched after release.
		roof.transform.position = Find ("Player").position + new Vector3 (0, 0.8f, 0);
		Run ("release Crouch", "wait 0.5");
		Assert.InRange (body.height, 1, 1.1f);
		Object.Destroy (roof);
		Run ("wait 1");
		// Once the roof is gone the capsule grows back to a height of 2.
		Assert.InRange (body.height, 1.99f, 2);
	}

	[Fact]
	public void MouseLookUsesTheSettingsAndClampsZoomNarrowsAndGravityTurnsThePlayer () {
		PlayerPrefs.SetFloat ("mouseSense", 4);
		PlayerPrefs.SetInt ("inverted", 1);
		Chapter (2);
		Transform cam = Find ("MainCamera");
		// Inverted: Mouse Y up looks down, 4 degrees a frame.
		Run ("axis Mouse Y 1", "wait 0.1", "axis Mouse Y 0", "wait 1");
		// With 0.02 s frames, 0.1 s is 5 frames of 4 degrees, so the view drops 20 degrees and
		// forward.y = -sin 20° ≈ -0.34.
		Assert.InRange (cam.forward.y, -0.35f, -0.33f);
		Run ("axis Mouse Y 1", "wait 1", "axis Mouse Y 0", "wait 1");
		// One more second would add 200 degrees. Instead forward.y stays near -0.985, about 80
		// degrees down, so the pitch is clamped.
		Assert.InRange (cam.forward.y, -0.99f, -0.98f);
		Run ("hold Zoom", "wait 1");
		// Zoom narrows the view to 30, and release brings it back to the saved fov of 90.
		Assert.InRange (cam.GetComponent<Camera> ().fieldOfView, 30, 31);
		Run ("release Zoom", "wait 1");
		Assert.InRange (cam.GetComponent<Camera> ().fieldOfView, 89, 90);
		// Gravity along -z turns the player so that its up points along +z.
		Physics.gravity = new Vector3 (0, 0, -9.81f);
		Run ("wait 1");
		Assert.True (Find ("Player").up.z > 0.99f);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeReturnAndExit () {
		Chapter (2);
		Run ("axis Vertical 1", "wait 1", "axis Vertical 0", "press Escape", "wait 0.1");
		// Pausing stops time, shows the cursor, pauses audio and stops the gun.
		Assert.Equal ((0f, true, true, false), (Time.timeScale, Cursor.visible, AudioListener.pause, Get<Gun> ("Gun").canShoot));
		// 15 16 resumes and undoes all four.
		Run ("click 15 16");
		Assert.Equal ((1f, false, false, true), (Time.timeScale, Cursor.visible, AudioListener.pause, Get<Gun> ("Gun").canShoot));
		// 15 21 returns to the checkpoint. With none taken, the player is back at the chapter 2
		// start after 3 s.
		Run ("press Escape", "wait 0.1", "click 15 21", "wait 3");
		Assert.Equal (new Vector3 (0, 1, 2 * Scenes.length), Find ("Player").position);
		Run ("wait 3", "press Escape", "wait 0.1", "click 15 26");
		Assert.Contains ("loaded tft_start", heard);
	}

	[Fact]
	public void AfterResumeMouseXStillTurnsTheView () {
		Chapter (2);
		// Mouse X after Resume must still turn the camera beyond forward x 0.5.
		Run ("press Escape", "wait 0.1", "click 15 16", "axis Mouse X 1", "wait 0.2", "axis Mouse X 0", "wait 1");
		Assert.True (Find ("MainCamera").forward.x > 0.5f);
	}
}

/*
 * Drives whole chapters through the menu and checks the level rules: checkpoints, death and
 * respawn, the yellow gravity sphere and the gun activator. Each test loads a chapter with
 * Chapter, moves the player with Place and feeds timed input lines to Run. It then reads state
 * back from GameController.instance, from components found by name and from the heard log. Several
 * assertions depend on simulated time, so the order of presses and waits inside each Run matters.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play {

	[Fact]
	public void CheckpointSavesOnlyOnTheFirstEntryAndAnnouncesItForTwoSeconds () {
		Chapter (2);
		// Gravity is changed before the player enters, so the test can see that the checkpoint
		// stores the gravity in force at that moment in g, not the default.
		Physics.gravity = new Vector3 (0, -5, 0);
		Place (0, 5.2f);
		Vector3 saved = Find ("Player").position;
		Assert.Equal (saved, GameController.instance.playerPos);
		Assert.Equal (Physics.gravity, GameController.instance.g);
		Assert.Contains ("Checkpoint saved...", Labels ());
		// Two seconds of simulated time are enough for the notice to go away.
		Run ("wait 2");
		Assert.DoesNotContain ("Checkpoint saved...", Labels ());
		// Default gravity is restored, then the player leaves the checkpoint at z 3 and re-enters
		// at z 5.4. The stored position must still be the first one, and no new notice may appear.
		Physics.gravity = new Vector3 (0, -9.81f, 0);
		Place (0, 3);
		Place (0, 5.4f);
		Assert.Equal (saved, GameController.instance.playerPos);
		Assert.DoesNotContain ("Checkpoint saved...", Labels ());
	}

	[Fact]
	public void DeathThenAnyKeyRespawnsAtTheCheckpointWithTheLevelRestored () {
		Chapter (2);
		Place (0, 5.2f);
		Vector3 checkpoint = Find ("Player").position;
		// Gravity is changed only after the checkpoint was taken, so the respawn has to bring back
		// the value the checkpoint stored.
		Physics.gravity = new Vector3 (0, -5, 0);
		Transform crate = Find ("Crate"), lever = Find ("GravitySwitch"), doors = Find ("DoorController"), puzzle = Find ("CubePuzzle");
		Vector3[] before = { crate.position, lever.position, doors.position, puzzle.position };
		// Each object is lifted by 3 units, so the respawn can be checked for putting every one
		// back where it was.
		foreach (Transform t in new[] { crate, lever, doors, puzzle }) t.position += Vector3.up * 3;
		// Local (7, 22) in chapter 2 is on the damage floor: it zaps, stops walking and hides the
		// puzzle gun.
		Place (7, 22);
		Assert.Contains ("sound: DamageFloor zap", heard);
		Assert.False (Get<GravityWalker> ("Player").enabled);
		Assert.False (Engine.Find ("PuzzleGun(Clone)").activeInHierarchy);
		// Keys pressed while the respawn runs start no second one.
		Run ("press Jump", "wait 1", "press Checkpoint", "wait 2");
		Assert.Equal (checkpoint, Find ("Player").position);
		// -9.81 is the gravity in force when the checkpoint was entered, not the -5 set
		// afterwards.
		Assert.Equal (new Vector3 (0, -9.81f, 0), Physics.gravity);
		Assert.Equal (before, new[] { crate.position, lever.position, doors.position, puzzle.position });
		Assert.True (Get<GravityWalker> ("Player").enabled);
		// Shooting comes back only after three more seconds. A single alive log line shows that
		// the extra Jump and Checkpoint presses started no second respawn.
		Run ("wait 3");
		Assert.True (Get<Gun> ("Gun").canShoot);
		Assert.Single (heard.FindAll (l => l == "log: This guy is alive. :)"));
	}

	[Fact]
	public void RespawnGivesShootingBackOnlyIfAllowedAndTheCheckpointButtonReturns () {
		Chapter (1);
		Place (7, 22);
		// Here Action is the key that triggers the respawn. The chapter 1 gun starts switched off,
		// so the respawn must leave it unable to shoot.
		Run ("press Action", "wait 6");
		Assert.False (Get<Gun> ("Gun").canShoot);
		// No checkpoint was entered in chapter 1, so the Checkpoint button takes the player back
		// to the chapter start at z = Scenes.length.
		Place (0, 30);
		Run ("press Checkpoint", "wait 3");
		Assert.Equal (new Vector3 (0, 1, Scenes.length), Find ("Player").position);
	}

	[Fact]
	public void YellowGunShootsStopsSetsFloatsAndTakesTheSphereAway () {
		Chapter (2);
		Place (7, 48.5f);
		// Fire1 fires a sphere and holding it stops the sphere. Mouse X at 1 for 0.2 s while it is
		// held sets the size, which ends at a scale and light range of 4.
		Run ("press Fire1", "wait 0.3", "hold Fire1", "axis Mouse X 1", "wait 0.2", "axis Mouse X 0", "wait 0.3", "release Fire1", "wait 0.1");
		Transform sphere = Find ("SphereSet");
		Assert.Equal (4, sphere.localScale.x, 3);
		Assert.Equal (4, sphere.GetComponent<Light> ().range, 3);
		// Half a second later the field acts: the player and the crate lose gravity, and the crate
		// lights up with its second material turned yellow.
		Run ("wait 0.5");
		Assert.False (Get<GravityWalker> ("Player").useGravity);
		Assert.False (Get<Rigidbody> ("Crate").useGravity);
		Assert.True (Get<Light> ("Crate").enabled);
		Assert.Equal (Color.yellow, Get<Renderer> ("Crate").materials [1].color);
		// Fire2 removes the sphere, and gravity and the crate light are restored at once.
		Run ("press Fire2", "wait 0.1");
		Assert.Null (Engine.Find ("SphereSet"));
		Assert.True (Get<GravityWalker> ("Player").useGravity);
		Assert.True (Get<Rigidbody> ("Crate").useGravity);
		Assert.False (Get<Light> ("Crate").enabled);
		// Fire2 while Fire1 still holds a stopped sphere lets the player walk again.
		Vector3 start = Find ("Player").position;
		Run ("press Fire1", "wait 0.3", "hold Fire1", "wait 0.1", "press Fire2", "release Fire1", "axis Vertical 1", "wait 0.5", "axis Vertical 0");
		// More than 1 unit in half a second shows that walking input was taken again.
		Assert.True (Vector3.Distance (Find ("Player").position, start) > 1);
	}

	[Fact]
	public void FlyingSphereExpiresTurnsAtTheRedirectorAndResetsOnTheDamageFloor () {
		Chapter (2);
		// The sphere still exists at 9.5 s and is gone by 10.1 s, so its lifetime lies between
		// these two times.
		Run ("press Fire1", "wait 9.5");
		Assert.NotNull (Engine.Find ("GravitySphere"));
		Run ("wait 0.6");
		Assert.Null (Engine.Find ("GravitySphere"));
		// Fired from (7, 58), the sphere reaches the redirector and within 1.5 s moves upward
		// faster than 2.
		Place (7, 58);
		Run ("press Fire1", "wait 1.5");
		Assert.True (Get<Rigidbody> ("GravitySphere").velocity.y > 2);
		Run ("press Fire2");
		// Fired from (7, 17), the sphere meets the damage floor within a second and is removed.
		Place (7, 17);
		Run ("press Fire1", "wait 1");
		Assert.Null (Engine.Find ("GravitySphere"));
	}

	[Fact]
	public void GunActivatorSwitchesTheGunOnAndOff () {
		Chapter (1);
		Place (0, 3);
		Assert.True (Get<Gun> ("Gun").canShoot && Get<Renderer> ("Gun").enabled);
		// With activate false, walking out of the zone and back in switches the gun off and hides
		// it.
		Get<GunActivator> ("GunActivator").activate = false;
		Place (0, 0);
		Place (0, 3);
		Assert.False (Get<Gun> ("Gun").canShoot || Get<Renderer> ("Gun").enabled);
	}
}

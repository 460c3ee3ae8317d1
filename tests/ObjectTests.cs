/*
 * Checks the level objects of chapter 2 by placing the player, pressing keys and reading the heard
 * log of sounds and animations. The objects covered are crates and the receptor, doors and the
 * lift, the ladder, the false floor, the moving platform, the launcher wall, the fog triggers and
 * the scenery. Chapter 2 starts at z = 2 * Scenes.length, so subtracting that gives a local z
 * inside the chapter. Count tallies exact log lines, so a test can prove that something happened
 * once, twice or not at all.
 */
using UnityEngine;
using Xunit;

public class ObjectTests : Play {

	int Count (string line) { return heard.FindAll (l => l == line).Count; }

	[Fact]
	public void CratesSoundOnHardImpactsAndTheReceptorTakesACubeUntilRespawn () {
		Chapter (2);
		// In the first second only the crate dropped into the room hits hard enough to sound. The
		// crate already at rest stays silent.
		Run ("wait 1");
		Assert.Contains ("sound: DroppedCrate crate_hit", heard);
		Assert.DoesNotContain ("sound: Crate crate_hit", heard);
		// A cube on the receptor turns its indicator green and the crate becomes heavy steel with
		// a mass of 2000.
		Find ("Crate").position = Find ("Receptor").position;
		Run ("wait 0.1");
		Renderer indicator = Get<Renderer> ("Receptor");
		Assert.Equal (Color.green, indicator.materials [1].color);
		Assert.Equal (2000, Get<Rigidbody> ("Crate").mass);
		Assert.Equal ("steel", Get<BoxCollider> ("Crate").material.name);
		// A crate sliding under a turned gravity is put back at rest.
		Physics.gravity = new Vector3 (0, 0, -9.81f);
		// The respawn releases the cube, and the indicator shows yellow again.
		Run ("press Checkpoint", "wait 3");
		Assert.Equal (Color.yellow, indicator.materials [1].color);
		Run ("wait 1");
		// One second after the respawn the crate is still at local z 52, within 2 decimals.
		Assert.Equal (52, Find ("Crate").position.z - 2 * Scenes.length, 2);
	}

	[Fact]
	public void DoorsOpenAndCloseUnlessMovingOrLockedAndTheLiftRunsOnce () {
		Chapter (2);
		// The back door opens as soon as the chapter loads.
		Assert.Contains ("animation: BackDoor _doorOpen", heard);
		Place (6, 30);
		// The second press comes 0.5 s after opening, while the door still moves, so it is ignored
		// and no close animation plays.
		Run ("press Action", "wait 0.5", "press Action", "wait 0.1");
		Assert.Equal (1, Count ("animation: Door _animDoorOpen"));
		Assert.Equal (0, Count ("animation: Door _animDoorClose"));
		Run ("wait 1", "press Action", "wait 0.1");
		Assert.Contains ("sound: Door door_open", heard);
		Assert.Contains ("sound: Door door_close", heard);
		// At 100 frames a second every other frame runs no physics step; a press on either is seen.
		Engine.frameTime = 0.01f;
		// Two more open and close cycles bring each animation count to exactly 2.
		Run ("wait 1", "press Action", "wait 1", "press Action", "wait 1");
		Assert.Equal (2, Count ("animation: Door _animDoorOpen"));
		Assert.Equal (2, Count ("animation: Door _animDoorClose"));
		// At (-6, 30) stands the locked door, which only plays its locked animation and sound.
		Place (-6, 30);
		Run ("press Action", "wait 0.1");
		Assert.Contains ("animation: LockedDoor _animDoorLocked", heard);
		Assert.Contains ("sound: LockedDoor door_locked", heard);
		Place (6, 38);
		// The lift runs once: a press after it has finished starts neither the animation nor the
		// motor again.
		Run ("press Action", "wait 6", "press Action");
		Assert.Equal (1, Count ("animation: Lift lift_up"));
		Assert.Equal (1, Count ("sound: Lift lift_motor"));
	}

	[Fact]
	public void ActionAtTheLadderClimbsAndAgainLetsGo () {
		Chapter (2);
		Place (-6.5f, 22);
		// Action at the ladder attaches the player and Vertical climbs. In a second the player is
		// snapped to x -7.5 and reaches about y 5.
		Run ("press Action", "axis Vertical 1", "wait 1", "axis Vertical 0");
		Transform player = Find ("Player");
		Assert.Equal ((-7.5f, 5), (player.position.x, Mathf.RoundToInt (player.position.y)));
		// The gun is put away while the player climbs.
		Assert.Null (Engine.Find ("Gun"));
		Assert.Contains ("sound: Footsteps climb", heard);
		// Action again lets go: after two seconds the player is back on the floor at x -7, y 1.
		// The gun returns and the normal footstep sound is used again.
		Run ("press Action", "wait 2");
		Assert.Equal ((-7f, 1f), (player.position.x, player.position.y));
		Assert.NotNull (Engine.Find ("Gun"));
		Assert.Equal ("footstep", Get<FootstepManager> ("Footsteps").normalFootstep.name);
	}

	[Fact]
	public void FalseFloorBreaksOnlyUnderAGroundedPlayer () {
		Chapter (2);
		// Landing on it from the air does not break it.
		Find ("Player").position = new Vector3 (14, 1.3f, 46 + 2 * Scenes.length);
		Run ("wait 1");
		Assert.NotNull (Engine.Find ("FalseFloor"));
		// Walking onto the floor from (11, 46) breaks it. After 1.5 s it is destroyed and the
		// player has fallen below y 0.
		Place (11, 46);
		Run ("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
		Assert.Contains ("sound: FalseFloor floor_break", heard);
		Assert.True (Engine.Find ("BrokenFloor").activeInHierarchy);
		Run ("wait 1.5");
		Assert.Null (Engine.Find ("FalseFloor"));
		Assert.True (Find ("Player").position.y < 0);
	}

	[Fact]
	public void MovingPlatformSwingsAndCarriesThePlayer () {
		Chapter (2);
		Place (-8, 38);
		Transform player = Find ("Player"), platform = Find ("MovingPlatform");
		// Standing on the platform parents the player to it, so the horizontal gap holds to 1
		// decimal while the platform swings.
		Assert.Same (platform, player.parent);
		Assert.True (Get<FootstepManager> ("Footsteps").onRail);
		float gap = player.position.x - platform.position.x, start = platform.position.x;
		Run ("wait 2");
		Assert.NotEqual (start, platform.position.x, 1);
		Assert.Equal (gap, player.position.x - platform.position.x, 1);
		Place (0, 38);
		// Stepping off clears the parent and the rail footsteps.
		Assert.Null (player.parent);
		Assert.False (Get<FootstepManager> ("Footsteps").onRail);
	}

	[Fact]
	public void LauncherWallPushesAlongTheViewThenWalkingComesBack () {
		Chapter (2);
		Place (-9, 46);
		// Walking into the wall hands the player to the launcher: walking and headbob are switched
		// off.
		Run ("axis Horizontal -1", "wait 0.2", "axis Horizontal 0");
		Assert.False (Get<GravityWalker> ("Player").enabled);
		Assert.False (Get<MouseLook> ("MainCamera").headbob);
		Run ("wait 2");
		// Within two seconds the player is pushed past local z 50, then walking and headbob come
		// back.
		Assert.True (Find ("Player").position.z - 2 * Scenes.length > 50);
		Assert.True (Get<GravityWalker> ("Player").enabled);
		Assert.True (Get<MouseLook> ("MainCamera").headbob);
	}

	[Fact]
	public void FogTriggersTurnFogOnAndOff () {
		Chapter (2);
		// The trigger at z 15 turns fog on with a far clip of 200. The trigger at z 18 turns it
		// off with a far clip of 25.
		Place (0, 15);
		Assert.True (RenderSettings.fog);
		Assert.Equal (200, Camera.main.farClipPlane);
		Place (0, 18);
		Assert.False (RenderSettings.fog);
		Assert.Equal (25, Camera.main.farClipPlane);
	}

	[Fact]
	public void SceneryTurnsRestartsOnJumpPlaysMusicOnceAndLestradeLooks () {
		Chapter (2);
		Quaternion fan = Find ("Fan").rotation;
		// Each Jump restarts the security camera animation, so two jumps log it twice.
		Run ("press Jump", "wait 1", "press Jump", "wait 1");
		Assert.NotEqual (fan, Find ("Fan").rotation);
		Assert.Equal (2, Count ("animation: SecurityCamera animCamera"));
		Place (0, 12);
		// Entering the music trigger twice, with a step out between, still plays the theme once.
		Place (0, 9);
		Place (0, 12);
		Assert.Equal (1, Count ("sound: MusicEvent music_theme"));
		Transform head = Find ("Head");
		// The head turns toward the player. From (-7, 64) its forward x lies between 0.5 and 0.7,
		// and from (0, 70) it faces almost straight along +z.
		Place (-7, 64);
		Run ("wait 0.5");
		Assert.InRange (head.forward.x, 0.5f, 0.7f);
		Place (0, 70);
		Run ("wait 0.5");
		Assert.True (head.forward.z > 0.99f);
	}
}

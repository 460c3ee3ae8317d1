// The scenes, engine data built in code when the stand-in asks for one by name: the menu, and the demo
// level that all thirteen chapters build, each copy laid out from where the previous chapter's
// LevelTransition stands. Art is blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Scenes.Build is given to Engine.sceneBuilder, and Engine wakes the objects only after Build
/// returns, so the order in which pieces are made here does not decide when their Awake runs. Level
/// pieces are placed through Make, relative to the shared origin.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The position in this array is the chapter index k used by Level, so tft_room01 is 0 and
	/// tft_core03 is 12. Each chapter's LevelTransition names the next entry, and the last one
	/// names tft_start.
	/// </summary>
	public static readonly string[] chapters = { "tft_room01", "tft_room02", "tft_laboratory01", "tft_laboratory02", "tft_laboratory03", "tft_outside01", "tft_outside02", "tft_return01", "tft_return02", "tft_return03", "tft_core01", "tft_core02", "tft_core03" };
	/// <summary>
	/// Spacing along z between chapter copies, and also the corridor's length. Chapter 2 is laid
	/// out from z 152, and its LevelTransition stands at z 152 + 75 = 227.
	/// </summary>
	public const float length = 76f;
	// The mixer is an asset: its volumes last as long as the program.
	static readonly AudioMixer mixer = new AudioMixer ("mscVol", "sfxVol");
	/// <summary>
	/// Used twice for crates: as slot 1's starting colour, and as MovableControl.neutral.
	/// </summary>
	static readonly Color grey = new Color (0.5f, 0.5f, 0.5f, 1);
	/// <summary>
	/// Set by Level before any Make call. Menu makes its camera with new GameObject, so its
	/// position is not offset from origin.
	/// </summary>
	static Vector3 origin;

	/// <summary>
	/// Every name other than tft_start is looked up in chapters to get its index.
	/// </summary>
	public static void Build (string scene) {
		if (scene == "tft_start") Menu ();
		else Level (System.Array.IndexOf (chapters, scene));
	}

	static void Menu () {
		GameObject cam = new GameObject ("MenuCamera") { tag = Tag.MainCamera };
		cam.AddComponent<Camera> ();
		MainMenu menu = cam.AddComponent<MainMenu> ();
		// Six empty custom styles, so customStyles indices 0 to 5 exist for the menu.
		menu.menuSkin = Skin (6);
		menu.logo = new Texture2D { name = "logo" };
		menu.demoLogo = new Texture2D { name = "demo_logo" };
		menu.masterMixer = mixer;
		menu.menuMusic = cam.AddComponent<AudioSource> ();
		// Clip builds these in memory with the given length in seconds, here 120. Nothing is read
		// from Resources.
		menu.menuIntro = Clip ("menu_intro", 120);
		menu.menuOutro = Clip ("menu_outro", 120);
	}

	static void Level (int k) {
		// For example, k = 3 (tft_laboratory02) starts at z 228. Only chapter 0 gets the opening
		// cutscene and no gun pieces.
		origin = new Vector3 (0, 0, k * length);
		bool gun = k > 0;
		if (k == 0) Opening ();
		// Made first, so its Awake makes the GameController, whose Start spawns the player before the
		// level's other scripts look for it.
		LevelTransition next = Make ("LevelTransition", 0, 1.5f, length - 1).AddComponent<LevelTransition> ();
		// The exit is 4 wide, 3 high and 1 deep, centred across the corridor one unit before its
		// end.
		next.GetComponent<BoxCollider> ().size = new Vector3 (4, 3, 1);
		// When k = 12, k + 1 is past the array, so the last chapter leads back to the menu.
		next.nextLevel = k + 1 < chapters.Length ? chapters [k + 1] : "tft_start";
		next.loading = new Texture2D { name = "loading" };
		// The LevelTransition holds the GameController prefab built by Controller, and not an
		// object in the scene.
		next.gameCtrl = Controller (k);

		// The floor's centre is z 35 and its depth is 82, so it runs from z -6 to z 76. Its top is
		// at y 0.
		Solid ("Floor", 0, -0.5f, (length - 6) / 2, 24, 1, length + 6);
		// Behind the spawn point: scenery and the machine, speaking.
		Anim (Make ("BackDoor", 0, 1.5f, -5), 1, "_doorOpen").gameObject.AddComponent<AutoDoorOpener> ();
		// The fan is given a scroll speed of 2.
		Make ("Fan", -5, 3, -2).AddComponent<AutomaticRotation> ().scrollSpeed = 2;
		Anim (Make ("SecurityCamera", 5, 3, -2), 2, "animCamera").gameObject.AddComponent<CameraAnimation> ();
		Make ("GravitySwitch", -8, 1, -2).AddComponent<GravitySwitch> ();
		Make ("DoorController", 8, 1, -2).AddComponent<DoorController> ();
		GameObject machine = Make ("Machine", 0, 4, -5);
		machine.AddComponent<MachineDialogueControl> ();
		// The voice starts as the level is built, with a 20-second clip.
		Sound (machine, "machine_voice", 20).Play ();

		// Along the corridor.
		if (gun) Trigger ("GunActivator", 0, 3, 4, 1).AddComponent<GunActivator> ().activate = true;
		Trigger ("Checkpoint", 0, 6, 4, 1).AddComponent<Checkpoint> ().skin = Skin (0);
		DialogueEvent dialogue = Trigger ("DialogueEvent", 0, 9, 4, 1).AddComponent<DialogueEvent> ();
		dialogue.speakers = dialogue.gameObject.AddComponent<AudioSource> ();
		dialogue.dialogueLog = Resources.Load<TextAsset> ("dialogue_demo");
		// The theme clip goes on the AudioSource the object has after MusicEvent is added.
		Trigger ("MusicEvent", 0, 12, 4, 1).AddComponent<MusicEvent> ().GetComponent<AudioSource> ().clip = Clip ("music_theme", 60);
		Trigger ("FogOn", 0, 15, 4, 1).AddComponent<FogControl> ().turnOn = true;
		// FogOff keeps turnOn at its default.
		Trigger ("FogOff", 0, 18, 4, 1).AddComponent<FogControl> ();

		// z 22: the damage floor to the right, the ladder to the left.
		GameObject damage = Trigger ("DamageFloor", 7, 22, 4, 4);
		// The zap sound is attached before DamageFloor, on the same 4 by 4 trigger at x 7.
		Sound (damage, "zap", 0.5f);
		damage.AddComponent<DamageFloor> ();
		if (gun) {
			ClimbableControl ladder = Make ("Ladder", -7, 5, 22).AddComponent<ClimbableControl> ();
			// The ladder's trigger is 2 wide and 10 high around y 5, so it reaches from the floor
			// up to y 10.
			Box (ladder.gameObject, 2, 10, 2, true);
			// The ladder's bottom point sits at floor level, half a unit further left than the
			// ladder.
			ladder.bottom = Make ("LadderBottom", -7.5f, 0, 22).transform;
			ladder.climbingSound = Clip ("climb", 0.4f);
		}

		// z 30: two doors, the left one locked.
		Door ("Door", 7, true);
		Door ("LockedDoor", -7, false);

		// z 38: the elevator to the right, the moving platform to the left, flush with the floor.
		GameObject lift = Make ("Lift", 11, 0.25f, 38);
		Anim (lift, 5, "lift_up");
		Sound (lift, "lift_motor", 5);
		Elevator elevator = Trigger ("Elevator", 7, 38, 3, 3).AddComponent<Elevator> ();
		elevator.elevator = elevator.sound = lift;
		// The platform is centred at y -0.25 and is 0.5 high, so its top is at y 0, level with the
		// floor's top.
		GameObject platform = Solid ("MovingPlatform", -8, -0.25f, 38, 4, 0.5f, 4);
		// Its trigger is slightly smaller than the platform and reaches from y -1.5 up to y 1.
		Box (platform, 3.8f, 2.5f, 3.8f, true);
		MovingPlatform rail = platform.AddComponent<MovingPlatform> ();
		rail.autoMove = true;
		rail.railSize = 1;
		rail.speed = 0.5f;

		// z 46: the false floor past the right edge over a pit, the launcher wall to the left.
		GameObject falseFloor = Solid ("FalseFloor", 14, -0.5f, 46, 4, 1, 4);
		Box (falseFloor, 3.8f, 3, 3.8f, true);
		Sound (falseFloor, "floor_break", 1);
		GameObject broken = Make ("BrokenFloor", 14, -5.5f, 46);
		broken.AddComponent<Renderer> ();
		// The broken floor starts inactive and is handed to FalseFloor. It sits above the pit,
		// whose top is at y -6.
		broken.SetActive (false);
		falseFloor.AddComponent<FalseFloor> ().brokenFloor = broken;
		Solid ("Pit", 14, -6.5f, 46, 4, 1, 4);
		// The wall spans x -11 to -10, just inside the floor's left edge, and y 0 to 4. The
		// component name is used as it stands.
		if (gun) Solid ("LauncherWall", -10.5f, 2, 46, 1, 4, 8).AddComponent<PlayerLaucher> ();

		// z 52 to 58: crates and the cube puzzle to the right, the encounter to the left.
		Crate ("Crate", 7, 0.5f, 52);
		// The dropped crate starts 3 units up.
		Crate ("DroppedCrate", 9, 3, 52);
		GameObject puzzle = Make ("CubePuzzle", 7, 0, 58);
		puzzle.AddComponent<CubePuzzle> ();
		GameObject receptor = Trigger ("Receptor", 7, 58, 2, 2);
		// The receptor is parented to the puzzle so that CubePuzzle.RestoreOriginalPosition finds
		// it through GetComponentsInChildren.
		receptor.transform.parent = puzzle.transform;
		// Yellow goes in material slot 1, the colour the where command reports.
		Paint (receptor, Color.yellow);
		receptor.AddComponent<CubePuzzleReceptor> ().steel = new PhysicMaterial { name = "steel" };
		// Lestrade stands at z 62 in every chapter, but he is tied to the encounter at z 54 only
		// where the gun exists.
		GameObject lestrade = Lestrade (Make ("Lestrade", -9, 1.5f, 62));
		if (gun) {
			EncounterCutsceneInitiator encounter = Trigger ("EncounterTrigger", -7, 54, 3, 3).AddComponent<EncounterCutsceneInitiator> ();
			encounter.lestrade = lestrade;
			encounter.cutsceneObjects = Cutscene ();
		}

		// z 62: the sphere redirector to the right, sending spheres up.
		GameObject redirector = Trigger ("SphereRedirector", 7, 62, 2, 2);
		// Rotated -90 degrees about x.
		redirector.transform.rotation = Quaternion.Euler (-90, 0, 0);
		redirector.AddComponent<SphereRedirector> ();
	}

	/// <summary>
	/// The opening camera plays a 9-second animation. The background hum starts inactive and is
	/// handed to OpeningCutscene through BGSounds.
	/// </summary>
	static void Opening () {
		GameObject cam = Make ("OpeningCamera", 0, 2, -3);
		cam.AddComponent<Camera> ();
		OpeningCutscene opening = cam.AddComponent<OpeningCutscene> ();
		cam.GetComponent<SubtitleController> ().subSkin = Skin (0);
		cam.AddComponent<AudioSource> ();
		Anim (cam, 9, "animation_opening");
		GameObject plane = Make ("FadeOutPlane", 0, 2, -2.5f);
		plane.transform.parent = cam.transform;
		plane.AddComponent<Renderer> ();
		opening.crowd = Clip ("crowd", 10);
		GameObject bg = Make ("BGSound", 0, 2, 0);
		Sound (bg, "bg_hum", 60);
		bg.SetActive (false);
		opening.BGSounds = new[] { bg };
	}

	/// <summary>
	/// The spawn point is one unit above the chapter's origin. Prefab takes the controller and its
	/// spawn point out of the scene, so they get no messages until used. The gun is available from
	/// chapter 1, and gunLevel is 0 in chapter 1 and 2 everywhere else.
	/// </summary>
	static GameObject Controller (int k) {
		GameObject go = new GameObject ("GameController") { tag = Tag.GameController };
		GameController controller = go.AddComponent<GameController> ();
		controller.spawnPoint = Child (go, "SpawnPoint", origin + Vector3.up).transform;
		controller.playerPrefab = Player ();
		controller.gunPrefab = GunPrefab ();
		controller.isGunAvailable = k > 0;
		controller.gunLevel = k == 1 ? 0 : 2;
		return Prefab (go);
	}

	/// <summary>
	/// Everything under the player is marked a prefab together with it. The camera sits 0.95 up,
	/// and GunCamera sits at the camera's own position beneath it, so a gun parented under the
	/// GunCamera tag follows the view.
	/// </summary>
	static GameObject Player () {
		GameObject player = new GameObject ("Walker") { tag = Tag.Player };
		player.AddComponent<Rigidbody> ().mass = 70;
		player.AddComponent<CapsuleCollider> ();
		GravityWalker walker = player.AddComponent<GravityWalker> ();
		HealthManager health = player.AddComponent<HealthManager> ();
		player.AddComponent<AudioSource> ();
		GameObject cam = Child (player, "PlayerCamera", new Vector3 (0, 0.95f, 0));
		cam.tag = Tag.MainCamera;
		cam.AddComponent<Camera> ();
		MouseLook look = cam.AddComponent<MouseLook> ();
		look.ratioZoomSpeed = 0.2f;
		look.currentTargetCameraAngle = 30;
		look.currentTargetGunAngle = 20;
		cam.AddComponent<PauseMenu> ().inGameMenu = Skin (2);
		cam.AddComponent<SubtitleController> ().subSkin = Skin (0);
		walker.LookTransform = cam.transform;
		GameObject gunCam = Child (cam, "GunCamera", Vector3.zero);
		gunCam.tag = Tag.GunCamera;
		gunCam.AddComponent<Camera> ();
		GameObject steps = Child (player, "Footsteps", Vector3.down);
		// The chained assignment gives the AudioSource and FootstepManager.normalFootstep the same
		// clip.
		steps.AddComponent<FootstepManager> ().normalFootstep = steps.AddComponent<AudioSource> ().clip = Clip ("footstep", 0.3f);
		// The dummy gun is its own root prefab, not a child of the player.
		GameObject dummy = new GameObject ("DummyGun");
		dummy.AddComponent<Rigidbody> ();
		dummy.AddComponent<BoxCollider> ().size = Vector3.one * 0.3f;
		dummy.AddComponent<Renderer> ();
		health.dummyGun = Prefab (dummy);
		health.respParticles = Particles ("RespawnParticles");
		return Prefab (player);
	}

	static GameObject GunPrefab () {
		GameObject gun = new GameObject ("PuzzleGun") { tag = Tag.Gun };
		// Gun.Start keeps this local pose when it reparents the gun under the gun camera.
		gun.transform.localPosition = new Vector3 (0.3f, -0.3f, 0.6f);
		gun.AddComponent<Renderer> ();
		gun.AddComponent<Gun> ();
		YellowGun yellow = gun.AddComponent<YellowGun> ();
		yellow.sphereOrigin = Child (gun, "SphereOrigin", new Vector3 (0, 0, 0.8f)).transform;
		GameObject sphere = new GameObject ("YellowSphere") { tag = Tag.GravitySphere };
		sphere.transform.localScale = Vector3.one * 0.3f;
		// The sphere has gravity off and a scroll speed of 5 upward.
		sphere.AddComponent<Rigidbody> ().useGravity = false;
		sphere.AddComponent<SphereCollider> ();
		sphere.AddComponent<Light> ();
		sphere.AddComponent<ParticleSystem> ();
		Sound (sphere, "sphere_hum", 1);
		sphere.AddComponent<YellowSphereControl> ().scrollSpeed = new Vector3 (0, 5, 0);
		yellow.yellowSphere = Prefab (sphere);
		yellow.sparks = Particles ("Sparks");
		return Prefab (gun);
	}

	static GameObject Cutscene () {
		GameObject cutscene = new GameObject ("EncounterCutscene") { tag = Tag.Cutscene };
		EncounterCutscene e = cutscene.AddComponent<EncounterCutscene> ();
		// Resources.Load returns null when encounter_cutscene.txt or encounter_dialogue.txt is
		// missing.
		e.cutsceneLog = Resources.Load<TextAsset> ("encounter_cutscene");
		e.dialogueLog = Resources.Load<TextAsset> ("encounter_dialogue");
		GameObject walker = Child (cutscene, "cut_walker", new Vector3 (0, -0.5f, 3));
		e.walkerAS = walker.AddComponent<AudioSource> ();
		e.walkerFace = Anim (walker, 1, "enc_walker_01Sync");
		Child (cutscene, "cut_gun", new Vector3 (0.3f, 0, 3)).AddComponent<Renderer> ();
		GameObject les = Lestrade (Child (cutscene, "cut_lestrade", new Vector3 (-2, 0, 3)));
		// Unlike the level's Lestrade, the cutscene copy starts with head movement disabled.
		les.GetComponent<HeadMovement> ().enabled = false;
		e.lestradeHeadMovement = les;
		e.lestradeAS = les.AddComponent<AudioSource> ();
		e.lestradeFace = Anim (les, 1, "enc_lestrade_01Sync", "enc_lestrade_02Sync");
		return Prefab (cutscene);
	}

	// Lestrade's head follows a player inside his trigger.
	static GameObject Lestrade (GameObject les) {
		// The 6 by 3 by 6 trigger is the area in which the head follows the player.
		Box (les, 6, 3, 6, true);
		les.AddComponent<HeadMovement> ().lestradeHead = Child (les, "Head", new Vector3 (0, 1.2f, 0));
		return les;
	}

	static void Door (string name, float x, bool canOpen) {
		GameObject door = Trigger (name, x, 30, 3, 3);
		// All three door clips are 1 second long.
		Anim (door, 1, "_animDoorOpen", "_animDoorClose", "_animDoorLocked");
		door.AddComponent<AudioSource> ();
		DoorControl control = door.AddComponent<DoorControl> ();
		control.canOpen = canOpen;
		control.openingSound = Clip ("door_open", 1);
		control.closingSound = Clip ("door_close", 1);
		control.lockedSound = Clip ("door_locked", 0.5f);
	}

	static void Crate (string name, float x, float y, float z) {
		GameObject crate = Make (name, x, y, z);
		crate.tag = Tag.Movable;
		// Rotation is frozen, so only position changes.
		crate.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation;
		crate.AddComponent<BoxCollider> ();
		Paint (crate, grey);
		// The crate's light starts disabled.
		crate.AddComponent<Light> ().enabled = false;
		MovableControl movable = crate.AddComponent<MovableControl> ();
		movable.sound = Sound (crate, "crate_hit", 0.3f);
		movable.neutral = grey;
		movable.green = Color.green;
		movable.yellow = Color.yellow;
	}

	static GameObject Make (string name, float x, float y, float z) {
		GameObject go = new GameObject (name);
		// Every level piece is moved by origin, so each chapter copy is shifted by k times length.
		go.transform.position = origin + new Vector3 (x, y, z);
		return go;
	}

	static GameObject Child (GameObject parent, string name, Vector3 local) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		// The local position is relative to the parent, so a child follows origin only through its
		// parent.
		go.transform.localPosition = local;
		return go;
	}

	static GameObject Prefab (GameObject go) {
		// After this call, Engine.Find no longer finds the object. It is returned so calls can be
		// chained.
		Engine.Prefab (go);
		return go;
	}

	static GameObject Particles (string name) {
		GameObject go = new GameObject (name);
		go.AddComponent<ParticleSystem> ();
		return Prefab (go);
	}

	static BoxCollider Box (GameObject go, float x, float y, float z, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		// The size is the full extent on each axis, centred on the object.
		box.size = new Vector3 (x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Solid (string name, float x, float y, float z, float sx, float sy, float sz) {
		GameObject go = Make (name, x, y, z);
		// This collider is solid, not a trigger. y is the centre, so the top is y + sy / 2.
		Box (go, sx, sy, sz, false);
		go.AddComponent<Renderer> ();
		return go;
	}

	// A trigger standing on the floor, 3 high.
	static GameObject Trigger (string name, float x, float z, float sx, float sz) {
		// Centred at y 1.5 and 3 high, it spans y 0 to 3.
		GameObject go = Make (name, x, 1.5f, z);
		Box (go, sx, 3, sz, true);
		return go;
	}

	// Slot 1 carries the state colour.
	static void Paint (GameObject go, Color colour) {
		// Slot 0 is a plain material.
		go.AddComponent<Renderer> ().materials = new[] { new Material (), new Material { color = colour } };
	}

	static Animation Anim (GameObject go, float clipLength, params string[] clips) {
		Animation anim = go.AddComponent<Animation> ();
		// Every clip gets the same length, and the params list allows several clips per object.
		foreach (string clip in clips) anim.AddClip (clip, clipLength);
		return anim;
	}

	static AudioSource Sound (GameObject go, string clip, float clipLength) {
		AudioSource source = go.AddComponent<AudioSource> ();
		// The sound is attached but not started; the caller plays it.
		source.clip = Clip (clip, clipLength);
		return source;
	}

	/// <summary>
	/// The clip exists only in memory, named and timed.
	/// </summary>
	static AudioClip Clip (string name, float clipLength) { return new AudioClip { name = name, length = clipLength }; }

	/// <summary>
	/// Skin (0) gives an empty customStyles array.
	/// </summary>
	static GUISkin Skin (int styles) { return new GUISkin { customStyles = Enumerable.Range (0, styles).Select (i => new GUIStyle ()).ToArray () }; }
}

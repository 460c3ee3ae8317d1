using UnityEngine;

// A respawn puts the doors back as the scene started them.
public class DoorController : RestorablePose {
}

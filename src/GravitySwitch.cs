using UnityEngine;

// A respawn puts the switch back as the scene started it.
public class GravitySwitch : RestorablePose {
}

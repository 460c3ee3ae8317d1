using UnityEngine;

public class CubePuzzle : RestorablePose {

	public override void RestoreOriginalPosition () {
		base.RestoreOriginalPosition ();
		// The receptors under the puzzle turn back to yellow; nothing else restores them.
		foreach (CubePuzzleReceptor r in GetComponentsInChildren<CubePuzzleReceptor> ()) {
			r.Restore ();
		}
	}
}

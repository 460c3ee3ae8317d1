/*
 * Spins the object about its Y axis by scrollSpeed degrees every frame while rotate holds.
 */
using UnityEngine;

public class AutomaticRotation : MonoBehaviour {

	public float		scrollSpeed;
	public bool rotate = true;

	void Update ()
	{	
		if (rotate) {
			transform.rotation *= Quaternion.Euler(0,scrollSpeed,0);
		} 
	}
}

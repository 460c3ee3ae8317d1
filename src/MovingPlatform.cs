/*
 * Swings a platform along its local x axis around its starting point and carries the player by
 * parenting them while they are inside its trigger. It also tells the player's FootstepManager to
 * switch between local and global mode.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {
	
	public bool autoMove;
	public int railSize = 0;
	public float speed = 1.0f;
	
	private Vector3 centered;
	private float timeFac = 0.0f;
	
	void Start () {
		centered = transform.localPosition;
	}
	
	void Update () {
		if(autoMove) {
			Vector3 pos = transform.localPosition;
			// Cos(0) is 1, so with railSize 2 the platform starts 2 units right of centre and
			// swings between -2 and +2.
			pos.x = centered.x + railSize * Mathf.Cos(timeFac);
			timeFac += speed * Time.deltaTime;
			transform.localPosition = pos;
		}
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.tag == Tag.Player) {
			col.gameObject.GetComponentInChildren<FootstepManager>().onRail = true;
			col.gameObject.GetComponentInChildren<FootstepManager>().SetLocal();
			col.transform.parent = transform;
		}
	}
	
	void OnTriggerExit(Collider col) {
		if(col.tag == Tag.Player) {
			col.transform.parent = null;
			col.gameObject.GetComponentInChildren<FootstepManager>().onRail = false;
			col.gameObject.GetComponentInChildren<FootstepManager>().SetGlobal();
		}
	}
}

/*
 * Drives the player camera: head bob from the parent's movement, zoom by easing the main and gun
 * cameras' fields of view, and smoothed mouse look with a vertical limit. Sensitivity, field of
 * view and inversion come from PlayerPrefs at Start.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public float mouseSensitivity = 5.0f;
	public float lookSmoothDamp = 0.1f;
	public int verticalAngleLimitDown = 80;
	public int verticalAngleLimitUp = 80;
	public bool isInverted;
	float xRotation;
	float yRotation;
	[HideInInspector] public float currentXRotation;
	[HideInInspector] public float currentYRotation;
	float xRotationV;
	float yRotationV;
	public float defaultCameraAngle = 90f;
	public float currentTargetCameraAngle = 90f;
	public float defaultGunAngle = 60f;
	public float currentTargetGunAngle = 60f;
	public float zoomRatio = 1f;
	public float ratioZoomSpeed;
	float zoomRatioV;
	Camera gunCamera;
	GravityWalker walker;

	[HideInInspector] public bool headbob = true;
	[HideInInspector] public float headbobStepCounter;
	public float headbobSpeed = 1f;
	public float headbobAmountX = 0.1f;
	public float headbobAmountY = 0.1f;
	Vector3 parentLastPos;
	[HideInInspector] public bool canZoom = true;

	public float eyeHeightRatio = 0.95f;

	void Start ()
	{
		// Missing keys fall back to sensitivity 5 and a field of view of 70; either way, the
		// Inspector values are replaced.
		if (PlayerPrefs.HasKey ("mouseSense")) {
			mouseSensitivity = PlayerPrefs.GetFloat ("mouseSense");
		} else {
			mouseSensitivity = 5.0f;
		}

		if (PlayerPrefs.HasKey ("fov")) {
			defaultCameraAngle = PlayerPrefs.GetFloat ("fov");
		} else {
			defaultCameraAngle = 70;
		}
		// The camera needs a parent; that parent's local position is what the head bob measures
		// movement against.
		parentLastPos = transform.parent.localPosition;

		if (PlayerPrefs.GetInt ("inverted") == 1) {
			isInverted = true;
		} else {
			isInverted = false;
		}

		walker = GameObject.FindGameObjectWithTag (Tag.Player).GetComponent<GravityWalker> ();
		gunCamera = GameObject.FindGameObjectWithTag (Tag.GunCamera).GetComponent<Camera> ();
	}

	void Update ()
	{	

		if (walker.grounded && headbob) {
			// The bob counter grows with the distance the parent moved since last frame. Cos of
			// twice the counter gives two vertical dips per sideways sway. The height sits at half
			// the collider's height times eyeHeightRatio, for example 2 × 0.5 × 0.95 = 0.95, so
			// crouching lowers the eyes.
			headbobStepCounter += Vector3.Distance (parentLastPos, transform.parent.localPosition) * headbobSpeed;
			transform.localPosition = new Vector3 (Mathf.Sin (headbobStepCounter) * headbobAmountX,
				Mathf.Cos (headbobStepCounter * 2) * headbobAmountY * -1 + walker.gameObject.GetComponent<CapsuleCollider> ().height * .5f * eyeHeightRatio, transform.localPosition.z);


			// Updating the last position only while grounded means distance covered in the air
			// feeds the bob at landing.
			parentLastPos = transform.parent.localPosition;
		}

		if (Input.GetButton ("Zoom") && canZoom) {
			// A zoomRatio of 0 gives the zoomed angle and 1 the default; with target 30 and
			// default 70, a ratio of 0.5 gives 50.
			zoomRatio = Mathf.SmoothDamp (zoomRatio, 0f, ref zoomRatioV, ratioZoomSpeed);
		} else {
			zoomRatio = Mathf.SmoothDamp (zoomRatio, 1f, ref zoomRatioV, ratioZoomSpeed);
		}

		GetComponent<Camera> ().fieldOfView = Mathf.Lerp (currentTargetCameraAngle, defaultCameraAngle, zoomRatio);
		gunCamera.fieldOfView = Mathf.Lerp (currentTargetGunAngle, defaultGunAngle, zoomRatio);
		// Horizontal rotation is unbounded; only the vertical target is clamped.
		yRotation += Input.GetAxis ("Mouse X") * mouseSensitivity;

		if (isInverted) {
			xRotation += Input.GetAxis ("Mouse Y") * mouseSensitivity;
		} else {
			xRotation -= Input.GetAxis ("Mouse Y") * mouseSensitivity;
		}
		// With both limits at 80, the pitch target stays between -80 and 80 degrees.
		xRotation = Mathf.Clamp (xRotation, -verticalAngleLimitUp, verticalAngleLimitDown);

		// Both angles ease toward their targets, and the smoothed values are public for other code
		// to read.
		currentXRotation = Mathf.SmoothDamp (currentXRotation, xRotation, ref xRotationV, lookSmoothDamp);
		currentYRotation = Mathf.SmoothDamp (currentYRotation, yRotation, ref yRotationV, lookSmoothDamp);

		transform.localRotation = Quaternion.Euler (currentXRotation, currentYRotation, 0);
	}


}

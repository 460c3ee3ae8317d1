using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class GravityWalker : MonoBehaviour
{
	public Transform LookTransform;
	public Vector3 Gravity = Vector3.down * 9.81f;
	public float RotationRate = 0.1f;
	[HideInInspector] public float Velocity = 8f;
	public float normalSpeed = 4f;
	public float runningSpeed = 8f;
	public float GroundControl = 1.0f;
	public float AirControl = 0.2f;
	public float JumpVelocity = 5.0f;
	public float GroundHeight = 1.1f; //Height from center of gravity walker to the ground.
	public bool grounded = true;
	[HideInInspector] public bool canMove = true;
	[HideInInspector] public bool useGravity = true;
	bool jump;

	[HideInInspector] public bool isRespawning;

	bool crouching;
	bool standing;
	public float crouchRatio = 0.5f;
	public float transitionToCrouchSec = 0.2f;
	float currentCrouchRatio = 1f;
	float crouchVelocity;
	float originalHeight;
	float crouchHeight;
	public float detectionDistance = 0.3f;
	float detectionRadius;
	[HideInInspector] public bool isClimbing = false;
	CapsuleCollider myCollider;

	void Awake ()
	{
		// The player object survives scene loads.
		DontDestroyOnLoad (transform.gameObject);
		myCollider = GetComponent<CapsuleCollider> ();
		currentCrouchRatio = 1f;
		originalHeight = myCollider.height;
		// Crouch height is fixed here, so changing crouchRatio later does nothing.
		crouchHeight = myCollider.height * crouchRatio;
		detectionRadius = GetComponent<CapsuleCollider> ().radius;
	}

	void Start ()
	{
		GetComponent<Rigidbody> ().freezeRotation = true; //Player cannot rotate.
		GetComponent<Rigidbody> ().useGravity = false; //The CG Walker has its own Gravity.
	}

	void Update ()
	{
		// A crouch can start only when grounded. Releasing the button always begins standing.
		if (Input.GetButtonDown ("Crouch") && grounded) {
			crouching = true;
			standing = false;
		}

		if (Input.GetButtonUp ("Crouch")) {
			crouching = false;
			standing = true;
		}

		// The press is latched because several Updates can run between physics steps. It is
		// cleared at the end of FixedUpdate, giving one jump per press.
		jump = jump || Input.GetButtonDown ("Jump");

		if (Input.GetButton ("Sprint")) {
			Velocity = runningSpeed;
		} else {
			Velocity = normalSpeed;
		}
	}

	void FixedUpdate ()
	{
		// Any Gravity value set in the inspector is replaced every step by Physics.gravity.
		Gravity = Physics.gravity;
		grounded = Physics.Raycast (transform.position, Gravity.normalized, GroundHeight);

		if (isRespawning) {
			// A tenth of the walking or running speed, for example 4 to 0.4, worked out afresh so
			// several steps between Updates do not shrink it further.
			Velocity = (Input.GetButton ("Sprint") ? runningSpeed : normalSpeed) * 0.1f;
		}

		//Rotate the player towards the new upward vector (the result of the gravity plus the forward vector of the character).
		Vector3 TargetUp = Vector3.Cross (Gravity, transform.right);
		Quaternion TargetRotation = Quaternion.LookRotation (TargetUp, -Gravity);
		// Each step covers RotationRate of the remaining turn, 10% at 0.1.
		GetComponent<Rigidbody> ().rotation = Quaternion.Lerp (GetComponent<Rigidbody> ().rotation, TargetRotation, RotationRate);

		if (canMove == false) {
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
		} else {
			if (!isClimbing) {
				// Both vectors are perpendicular to up, so looking up or down does not change
				// walking speed.
				Vector3 forwardDirection = Vector3.Cross (transform.up, -LookTransform.right).normalized;
				Vector3 rightDirection = Vector3.Cross (transform.up, LookTransform.forward).normalized;
				Vector3 TargetVelocity = (forwardDirection * Input.GetAxis ("Vertical") +
			                         rightDirection * Input.GetAxis ("Horizontal")) * Velocity;

				//Get the Current Velocity in Local Space
				Vector3 currentVelocity = transform.InverseTransformDirection (GetComponent<Rigidbody> ().velocity);

				//Calculate the Acceleration
				Vector3 Acceleration = transform.InverseTransformDirection (TargetVelocity) - currentVelocity;

				// This limits the velocity change per physics step: 1 unit/s on the ground and 0.2
				// in the air by default.
				Acceleration = Vector3.ClampMagnitude (Acceleration, grounded ? GroundControl : AirControl);

				//Jump
				Acceleration.y = jump && grounded ? -currentVelocity.y + JumpVelocity : 0;

				Acceleration = transform.TransformDirection (Acceleration);

				//Add the acceleration as a force to get to the Target Velocity calculated earlier.
				GetComponent<Rigidbody> ().AddForce (Acceleration, ForceMode.VelocityChange);

				//Finally, add gravity
				if (useGravity) {
					// Multiplying by mass gives an acceleration equal to Gravity whatever the
					// body's mass.
					GetComponent<Rigidbody> ().AddForce (Gravity * GetComponent<Rigidbody> ().mass);
				}

			} else {
				// Climbing has no clamp and no gravity. Velocity is set straight to the target, so
				// sideways motion stops in one step.
				Vector3 TargetVelocity = transform.up * Input.GetAxis ("Vertical") * Velocity;

				//Get the Current Velocity in Local Space
				Vector3 currentVelocity = transform.InverseTransformDirection (GetComponent<Rigidbody> ().velocity);

				//Calculate the Acceleration
				Vector3 Acceleration = transform.InverseTransformDirection (TargetVelocity) - currentVelocity;

				Acceleration = transform.TransformDirection (Acceleration);

				//Add the acceleration as a force to get to the Target Velocity calculated earlier.
				GetComponent<Rigidbody> ().AddForce (Acceleration, ForceMode.VelocityChange);
			}

		}

		if (crouching) {
			// The ratio goes from 1 (full height) to 0 (crouched) over about
			// transitionToCrouchSec.
			currentCrouchRatio = Mathf.SmoothDamp (currentCrouchRatio, 0f, ref crouchVelocity, transitionToCrouchSec);
			myCollider.height = Mathf.Lerp (crouchHeight, originalHeight, currentCrouchRatio);
		}

		if (standing) {
			RaycastHit hit;
			// Standing progresses only when nothing is overhead, and hits on the player itself are
			// ignored. While blocked, standing stays true and is retried every step.
			if (Physics.SphereCast (transform.position, detectionRadius, LookTransform.up, out hit, detectionDistance)) {
				if (hit.collider.gameObject.tag == Tag.Player) {
					currentCrouchRatio = Mathf.SmoothDamp (currentCrouchRatio, 1f, ref crouchVelocity, transitionToCrouchSec);
				}
			} else {
				currentCrouchRatio = Mathf.SmoothDamp (currentCrouchRatio, 1f, ref crouchVelocity, transitionToCrouchSec);
				if (currentCrouchRatio >= 0.9999f) {
					currentCrouchRatio = 1.0f;
					standing = false;
				}
			}

			myCollider.height = Mathf.Lerp (crouchHeight, originalHeight, currentCrouchRatio);
		}
			
		jump = false;
	}
}

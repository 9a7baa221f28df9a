using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CameraControl : MonoBehaviour {
	
	float x;
	float y;
	public float speed = 200;
	public float mouseTurnMultiplier = 0.05f;
	public float minTiltAngle = 20f;
	public float maxTiltAngle = 80f;
	public Rect movementBounds = new Rect(-200, -200, 1400, 1400);
	public float cameraAltitude = 290;
	
	private Vector3 moveDirection = Vector3.zero;
	
	//revert values
	private Vector3 initialPos = Vector3.zero;
	private Quaternion initialRot = Quaternion.identity;
	
	// Use this for initialization
	void Start () {
		// Store camera position for reset
		initialPos = transform.position;
		initialRot = transform.rotation;
		
		Vector3 eulerAngles = transform.eulerAngles;
		x = eulerAngles.y;
		// Yaw and pitch are tracked separately so mouse look adds to the starting angles.
		y = eulerAngles.x;
	}
	
	/// <summary>
	/// Wraps by one turn only, then clamps to the tilt range.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// Clamps to the altitude and to movementBounds, where the rect's y axis maps to world z.
	/// </summary>
	void ClampToBounds(){
		float x,y,z;
		//set x,y,and z to the x, y, and z of camera, but make it temporary
		x = transform.position.x;
		y = transform.position.y;
		z = transform.position.z;
		
		// keep the camera at a certain y position
		if(y != cameraAltitude)
			y = cameraAltitude;
		
		//if the camera is past left bounds, set its x to be left bounds
		if (x < movementBounds.xMin)
			x = movementBounds.xMin;
		//if the camera is past right bounds, set its x to be right bounds
		else if (x > movementBounds.xMax)
			x = movementBounds.xMax;
		
		//if the camera is past bottom bounds, set z to be bottom bounds
		if (z < movementBounds.yMin)
			z = movementBounds.yMin;
		//if the camera is past top bounds, set z to be top bounds.
		else if (z > movementBounds.yMax)
			z = movementBounds.yMax;
		
		//temp x,y,z now stores a valid coordinate, set the camera to it
		transform.position = new Vector3(x, y, z);
       
	}
	
	// Called every fixed framerate frame
	void FixedUpdate () {
		moveDirection = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
		moveDirection = transform.TransformDirection(moveDirection);
		
		moveDirection *= speed;
		
		CharacterController controller = GetComponent<CharacterController>();
		// Moves through the CharacterController, so collisions apply before the bounds clamp.
		controller.Move(moveDirection * Time.deltaTime);
		
		if (Input.GetButton("Fire2"))
		{
			x += Input.GetAxis("Mouse X") * speed * mouseTurnMultiplier;
			y -= Input.GetAxis("Mouse Y") * speed * mouseTurnMultiplier;
			y = ClampAngle(y, minTiltAngle, maxTiltAngle);
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			transform.rotation = rotation;
		}
		
		//reset
		if(Input.GetButton("Jump")){
			//set its position to initial pos
			transform.position = initialPos;
			//set rotation to initial rot
			transform.rotation = initialRot; 				
		}
		
		// Runs after the reset too, so even the starting position is kept in bounds.
		ClampToBounds();
	}
}

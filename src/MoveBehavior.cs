using UnityEngine;

/// <summary>
/// Rabbit that wanders on a random bearing, reflects off movementBounds and breeds on contact with
/// another rabbit.
/// </summary>
public class MoveBehavior : MonoBehaviour {

	public float moveSpeed = 60;

	public float gestationPeriod = 4.7f;
	public float nursingPeriod = 14;
	public float minBearingChangeDelay = 0.2f;
	public float maxBearingChangeDelay = 2f;
	public Rect movementBounds = new Rect(140,100,760,840);
	public float maxAltitude = 25; // set this only as high as it needs to be

    public GameObject rabbit;

    private GameObject gameState;

	/// <summary>
	/// Starting at 5 keeps a new rabbit from breeding for its first 5 seconds.
	/// </summary>
	private float nursingTimeRemaining = 5;
	private float timeUntilBirth;
	private Vector3 bearing = Vector3.zero;
	
	private bool isDead;

	float timeUntilBearingChange;

	float jumpWindow = 0.03f; // no turning from off ground
	float timeHitGround;

    /// <summary>
    /// Every rabbit, newborns included, is counted here. A GameState object must exist in the
    /// scene.
    /// </summary>
    void Awake() {
        gameState = GameObject.Find("GameState");
        gameState.GetComponent<GameState>().AddRabbit();
    }

	// Use this for initialization
	void Start () {
		SetBearing ();
	}

	void Update(){
		if(timeUntilBirth > 0){
			timeUntilBirth -= Time.deltaTime;
			if(timeUntilBirth <= 0){
				// A birth restarts nursing. With the defaults, one litter takes at least 4.7 + 14
				// = 18.7 s, plus a collision to start it.
				nursingTimeRemaining = nursingPeriod;
				//spawn another Rabbit friend
				Instantiate(rabbit, this.transform.position, this.transform.rotation);
			}
		}
		
		if(nursingTimeRemaining > 0){
			nursingTimeRemaining -= Time.deltaTime;
		}
		
		Move ();
	}
	
	void OnCollisionEnter(Collision collision){
		//if we hit something that can be pushed around
		if(collision.rigidbody) {
			//if the other object was another Rabbit, then apply a force to it
			if(collision.gameObject.CompareTag("Rabbit")) {
				// Pushes the other rabbit away: force 200, radius 1, upward modifier 3.
				collision.rigidbody.AddExplosionForce(200, this.transform.position, 1, 3);

                int rabbitCount = gameState.GetComponent<GameState>().GetNumRabbits();
                int maxRabbits = gameState.GetComponent<GameState>().GetMaxRabbits();

				//start the time until birth
				if(nursingTimeRemaining <= 0 && timeUntilBirth <= 0 && rabbitCount <= maxRabbits) {
					timeUntilBirth = gestationPeriod;
				}
			}
		}

		else if (collision.gameObject.CompareTag("Terrain")){		
			timeHitGround = Time.time;
		}
	}
	
	/// <summary>
	/// Returns 1 only on the first call. Destroy is deferred to the end of the frame, so a rabbit
	/// hit twice in that frame counts once.
	/// </summary>
	public int Kill(){
		if(!isDead){
			isDead = true;
			Destroy(gameObject);
			return 1;
		}
		return 0;
	}
	
	private Vector3 GetRandDirection(){
		float angle = Random.value * Mathf.PI * 2;	
		return new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
	}
	
	private float GetRandBearingChangeTime(){
		return Random.Range (minBearingChangeDelay, maxBearingChangeDelay);
	}
	
	private void SetBearing(){
		bearing = GetRandDirection();
		timeUntilBearingChange = GetRandBearingChangeTime();
	}
	
	private void Move(){
		BoundsCheckReflect();
		
		// apply new rotation
		timeUntilBearingChange -= Time.deltaTime;
		
		// time to change but only do so when on the ground
		if(timeUntilBearingChange <= 0 && Time.time - timeHitGround <= jumpWindow){
			SetBearing();
		}		
		
		transform.rotation = Quaternion.FromToRotation(Vector3.forward, bearing);

		// update velocity
		Vector3 velocity = bearing * moveSpeed;
		// Keeps the vertical velocity so gravity and bounces still apply.
		rigidbody.velocity = new Vector3(velocity.x, rigidbody.velocity.y, velocity.z);
	}

	private void ReflectBearing(Vector2 norm){
		Vector2 b = new Vector2(bearing.x, bearing.z);
		float dot = Vector2.Dot(b, norm);
		Vector2 newBearing;
		if(dot < 0){
			// Reflects with r = b - 2(b·n)n only when heading outward. For example, b = (-1,0) and
			// n = (1,0) give (1,0).
			newBearing = norm * Vector2.Dot(norm, b) * -2 + b;
			newBearing = newBearing.normalized;
			bearing = new Vector3(newBearing.x, 0, newBearing.y);
			timeUntilBearingChange = GetRandBearingChangeTime();
		} else if(dot == 0){
			// Moving parallel to the edge: nudges inward so the rabbit does not slide along
			// outside the bounds.
			float offset = 0.0001f;
			newBearing = (b + (norm * offset)).normalized;
			bearing = new Vector3(newBearing.x, 0 , newBearing.y);
			timeUntilBearingChange = GetRandBearingChangeTime();
		}
	}
	
	void BoundsCheckReflect(){
		// reflect if we exit bounds
		Vector3 pos =  this.transform.position;
		// Clamps height from above only.
		if(pos.y > maxAltitude){
			// allow for bouncing up but not down
			transform.position = new Vector3(pos.x, maxAltitude, pos.z);
		}
		
		// bounds are in the x, y coordinates so unwrap them
		Vector2 pos2 = new Vector2(pos.x, pos.z);
		
		// Each edge is checked separately, so in a corner both reflections apply.
		if(pos2.x < movementBounds.xMin){
			ReflectBearing(new Vector2(1, 0));
		}
		if(pos2.x > movementBounds.xMax){
			ReflectBearing(new Vector2(-1, 0));
		}
		if(pos2.y < movementBounds.yMin){
			ReflectBearing(new Vector2(0, 1));
		}
		if(pos2.y > movementBounds.yMax){
			ReflectBearing(new Vector2(0, -1));
		}
	}
	
	void BoundsCheckWrap() {
		float newX, newY, newZ;

		newX = transform.position.x;
		newY = transform.position.y;
		newZ = transform.position.z;

		if(newY > maxAltitude){
			newY = maxAltitude;
		}

		if(newX < movementBounds.xMin){
			newX = movementBounds.xMax - 20;
		} else if(newX > movementBounds.xMax){
			newX = movementBounds.xMin + 20;
		}
		if(newZ < movementBounds.yMin){
			newZ = movementBounds.yMax - 20;
		} else if(newZ > movementBounds.yMax){
			newZ = movementBounds.yMin + 20;
		}

		transform.position = new Vector3(newX, newY, newZ);
	}
}

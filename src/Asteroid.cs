using UnityEngine;

/// <summary>
/// A falling asteroid that kills rabbits within KILL_RADIUS of its ground impact, then leaves smoke
/// and chunks behind.
/// </summary>
public class Asteroid : MonoBehaviour {
	public float INITIAL_DOWNWARD_VELOCITY = -100f;
	public GameObject chunks;        // spawns the chunk asteroid
	public ParticleEmitter particle; // the smoke that appears when it hits the ground.
	public GameObject explosionText;
	public float explosionHeight; // distance to the ground at which the asteroid is downgraded a size or killed
	public float KILL_RADIUS;
	public int clusterNumber = 0;
	public float SPIN_SPEED = 10f;
	
	private GameObject gameState;
	private GameObject audioController;
	private float clusterSpread = 100f;
	private Vector3 randomRot;
	
	// Use this for initialization
	void Start () {
		// Set starting velocity
		rigidbody.velocity = new Vector3(0,INITIAL_DOWNWARD_VELOCITY, 0);
		
		// if is one of the cluster asteroids,
		if (clusterNumber != 0) {
			//convert the cluster number from a linear number to a 2d cartesian grid to ease with calculation
			int y = (clusterNumber - 1) / 5 - 2 ;
			// Cluster numbers 1 to 25 map to a 5x5 grid centred on zero, e.g. 13 gives x = 0, y =
			// 0 and 1 gives x = -2, y = -2.
			int x = (clusterNumber - 1) % 5 - 2 ;
			
			// add a gradient to the position of the fragments to make each spawn in a slightly different location
			float xoffset = y / 2.0f;
			// Each offset is at most 1 unit either way, since grid values run from -2 to 2.
			float zoffset = x / 2.0f;
			
			// the distance at which the different fragments of the cluster spread away from each other.  
			float posMultiplier = 1.0f; 
			
			transform.position += new Vector3 (xoffset * posMultiplier, 0, zoffset * posMultiplier);
			//give the fragments of the cluster a velocity to make them move relative to each other
			rigidbody.velocity += new Vector3(Random.Range(-1f, 1f) * clusterSpread, 0f, Random.Range(-1f, 1f) * clusterSpread);
		}
		
		randomRot = new Vector3(Random.Range(-SPIN_SPEED, SPIN_SPEED), Random.Range(-SPIN_SPEED, SPIN_SPEED), Random.Range(-SPIN_SPEED, SPIN_SPEED));
		
		// get reference to the game state object
		gameState = GameObject.Find("GameState");
		
		// play asteroid fall
		audioController = GameObject.Find("AudioController");
		if(audioController != null)
		{
			// Must run after audioController is set; PlayAsteroidFall adds an AudioSource to this
			// asteroid.
			audioController.GetComponent<AudioLibrary>().PlayAsteroidFall(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// check to see if it hits the ground, if it does, kill it.
		float terrainHeight = 
			Terrain.activeTerrain.SampleHeight(transform.position) +
				Terrain.activeTerrain.GetPosition().y;
		
		// Explodes at explosionHeight above the sampled terrain, so impact happens before the mesh
		// reaches the ground.
		if(transform.position.y <= terrainHeight + explosionHeight )
		{
			Vector3 impactPos = transform.position;
			// Damage is centred on the terrain surface, not on the asteroid's height.
			impactPos.y = terrainHeight;
			Impact(impactPos);
		}
		// Spin is scaled by frame time, so the rate stays the same at any frame rate.
		transform.Rotate(randomRot * Time.deltaTime * 46.0f);
	}
	
	//put all the things that happen when this asteroid hits the ground in here, such as destruction of rabbits etc
	void Impact(Vector3 pos){
		if(audioController != null)
			audioController.GetComponent<AudioLibrary>().PlaySound(AudioLibrary.SoundTypes.AsteroidHit);
		DamageRabbits(pos);
		KillThis();
		
	}
	
	void KillThis() {
		
		//spawn the smoke and particle effect
		particle = (ParticleEmitter) Instantiate(particle, transform.position, transform.rotation);
		particle.Emit(5);
		 
		//split into chunks
		Instantiate(chunks, transform.position, transform.rotation);	
		
		// Destroy takes effect at the end of the frame, so nothing later in this frame relies on
		// the asteroid being gone.
		Destroy(gameObject);
		
	}
	
	// Find rabbits, hurt'em
	void DamageRabbits(Vector3 impactPos)
	{
		Collider[] rabbitsHit = Physics.OverlapSphere(impactPos, KILL_RADIUS);
		int rabbitsKilled = 0;
		foreach (Collider rabbitCollider in rabbitsHit)
		{
			MoveBehavior rabbit = rabbitCollider.gameObject.GetComponent<MoveBehavior> ();
			if(rabbit != null)
			{
				// Kill returns how many rabbits died, so a rabbit hit by several colliders is
				// counted however Kill reports it.
				rabbitsKilled += rabbit.Kill();
			}
		}
		if(rabbitsKilled > 0)
		{
			// The count goes to GameState only when something died, keeping zero-kill impacts out
			// of the stats.
			gameState.GetComponent<GameState>().RemoveRabbits(rabbitsKilled);
			
			// Create the kill count text
			Vector3 vectorFromCamera = transform.position - Camera.main.transform.position;
			
			Quaternion textRot = Quaternion.LookRotation(vectorFromCamera, Camera.main.transform.up);
			
			GameObject newText = (GameObject)Instantiate(explosionText, impactPos, textRot);
			newText.GetComponent<ExplosionText>().SetNumber(rabbitsKilled);
			
			// Parenting the text to the camera keeps it facing the view while it lives.
			newText.transform.parent = Camera.main.transform;
		}
	}
}

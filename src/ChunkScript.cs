using UnityEngine;

/// <summary>
/// Pushes every child chunk outward in a ring once, on its first Update.
/// </summary>
public class ChunkScript : MonoBehaviour
{
	public float outwardForce = 400;
	public float upwardForce = 200;
	
	private bool forceApplied = false;
	
	void Update()
	{
		// Apply the force only once
		if (forceApplied)
		{
			return;
		}
		
		Rigidbody[] chunkBodies = GetComponentsInChildren<Rigidbody>();
		
		int numChunks = chunkBodies.Length;
		
		// Number of radians between chunks
		float angleDelta = 2.0f * Mathf.PI / numChunks;
		
		// Given fraction of the circle, apply (outwardForce * cos(fraction of circle), upwardForce * random factor, outwardForce * sin(fraction of circle)) as force to each rigidbody
		for(int i = 0; i < numChunks; i++)
		{
			// Each chunk gets a random angle inside its own slice, e.g. with 4 chunks, chunk 1
			// falls between 90 and 180 degrees.
			float angleFraction = angleDelta * i + Random.Range(0, angleDelta);
			float randomFactor = Random.Range(0.8f,1.2f);
			
			Vector3 forceArg = new Vector3(Mathf.Cos(angleFraction) * outwardForce, upwardForce * randomFactor, Mathf.Sin(angleFraction) * outwardForce);
			chunkBodies[i].AddForce(forceArg, ForceMode.Impulse);
		}
		
		forceApplied = true;
	}
}

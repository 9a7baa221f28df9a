using UnityEngine;

public class TimedDeath : MonoBehaviour 
{
	//Length in seconds that the gameObject will exist
	public float lifeTime = 3f;
	
	/// <summary>
	/// Absolute time, set once in Start.
	/// </summary>
	private float deathTime;
	
	void Start () 
	{
		//Set the time to destroy to the lifeTime from now
		deathTime = Time.time + lifeTime;
	}
	
	void Update () 
	{
		//If the current time is greater than the destruction time
		if(deathTime < Time.time)
		{
			//Destroy this gameObject
			Destroy(this.gameObject);
		}
	}
}

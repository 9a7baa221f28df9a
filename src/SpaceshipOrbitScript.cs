using UnityEngine;

public class SpaceshipOrbitScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 150 degrees per second around the local up axis, independent of frame rate.
		transform.Rotate(Vector3.up * Time.deltaTime * 150);
	}
}

using UnityEngine;

/// <summary>
/// A floating "+N" kill count that removes itself after LIFESPAN seconds.
/// </summary>
public class ExplosionText : MonoBehaviour {
	
	public float LIFESPAN = 1.0f;
	
	private float lifetime = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		lifetime += Time.deltaTime;
		if (lifetime > LIFESPAN)
			Destroy (gameObject);
	}
	
	public void SetNumber(int i)
	{
		// The object must have a TextMesh.
		gameObject.GetComponent<TextMesh>().text = "+" + i;
	}
}

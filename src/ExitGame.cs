/*
 * Clickable button, cyan at rest and yellow under the mouse, that quits the application on click.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		renderer.material.color = Color.cyan;
	}
	
	void OnMouseEnter ()
	{
		renderer.material.color = Color.yellow;
	}
	
	void OnMouseExit ()
	{
		renderer.material.color = Color.cyan;
	}
	
	void OnMouseDown ()
	{
		Application.Quit();
	}
}

/*
 * Acts as a clickable button that highlights yellow under the mouse and loads nextScene on click.
 */
using UnityEngine;

public class ChangeSceneScript : MonoBehaviour {
	public string nextScene = "Menu";
	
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
		Application.LoadLevel(nextScene);
	}
}

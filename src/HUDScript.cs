using UnityEngine;

public class HUDScript : MonoBehaviour
{	
	//Temporary fields to make everything display before art is done
	public Texture queueBackground;
	public Texture statusBar;
	public Texture statusIndicator;
	public GUIStyle timerStyle;
	private int currentStatusX;
	private GameObject gameState;
	private int maxRabbits;
	
	// Controls how coarsely the status indicator moves along the status bar
	// e.g. status bar of 200 pix divided into bins of 8 pixels, which means 25 positions
	public int statusBarBinSize = 8;
	
	void Start () 
	{
		gameState = GameObject.Find ("GameState");
		maxRabbits = gameState.GetComponent<GameState> ().GetMaxRabbits();
		currentStatusX = statusBar.width/2;
	}
	
	/// <summary>
	/// Runs every GUI event; draws the queue, a MM:SS timer, a population indicator and, once the
	/// game is won, a fade to black.
	/// </summary>
	void OnGUI () 
	{		
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		// Draw queue background
		GUI.DrawTexture( new Rect(screenWidth - queueBackground.width, 0, queueBackground.width, queueBackground.height), queueBackground);
		
		// Draw queue on top
		GetComponentInChildren<DrawQueue>().DrawQueueItems();
		
		float gameWonTime = gameState.GetComponent<GameState>().GetGameWonTime();
		// The timer freezes at the win time because gameWonTime stays infinite until the last
		// rabbit dies.
		int gameSeconds = (int)Mathf.Min(gameWonTime, Time.timeSinceLevelLoad);
		int minutes = gameSeconds / 60;
		int seconds = gameSeconds % 60;
		string timeString = "";
		
		// Print time leading zero then minutes
		if(minutes < 10)
			timeString += "0";
		timeString += minutes;
		
		// Print colon and leading zero then seconds 
		timeString += ":";
		if(seconds < 10)
			timeString += "0";
		timeString += seconds;
		
		// The timer sits inside the queue background with a 2 pixel inset on each side.
		GUI.Label(new Rect(screenWidth - queueBackground.width + 2, 2, queueBackground.width - 4, 23), timeString, timerStyle);

		// Calculate X coordinate of upper-left corner of status bar
		int statusBarX = screenWidth/2 - statusBar.width/2;
		
		// Draw status bar
		GUI.DrawTexture( new Rect(statusBarX, screenHeight - statusBar.height, statusBar.width, statusBar.height), statusBar);	
		
		// Get current number of rabbits, make sure it's at most maxRabbits 
		int numRabbits = gameState.GetComponent<GameState> ().GetNumRabbits ();
		numRabbits = Mathf.Min(numRabbits, maxRabbits);
		
		// Maps the rabbit count to a pixel offset along the bar, e.g. 50 of 200 rabbits on a 200
		// px bar gives 50.
		int newStatusX = statusBar.width*numRabbits/maxRabbits;
		
		// Snap the status position to multiples of statusBarBinSize
		if(newStatusX < statusBarBinSize)
			currentStatusX = newStatusX;
		else
			currentStatusX = (newStatusX/statusBarBinSize)*statusBarBinSize;
		
		// Determine composite status bar coordinate
		int statusIndicatorX = statusBarX + currentStatusX - statusIndicator.width/2;
		
		// Draw status indicator
		GUI.DrawTexture( new Rect(statusIndicatorX, screenHeight - statusIndicator.height - statusBar.height, statusIndicator.width, statusIndicator.height), statusIndicator);	
			
		// Draw Game Won fade to black texture if game won because it is victory
		if(gameWonTime < float.PositiveInfinity)
		{
			// The fade alpha goes from 0 to 1 over the transition delay, the same delay GameState
			// waits before loading the win scene.
			float transitionDelay = gameState.GetComponent<GameState>().GetTransitionToWinDelay();
			float transitionWinTime = Time.timeSinceLevelLoad - gameWonTime;
			float winBlackAlpha = Mathf.Clamp01 (transitionWinTime / transitionDelay);
			GUI.color = new Color (0.0f, 0.0f, 0.0f, winBlackAlpha);
			// The status bar texture is reused as a full-screen fill, tinted black by GUI.color.
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), statusBar);
		}
	}
}

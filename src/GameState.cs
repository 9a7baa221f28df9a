using UnityEngine;

/// <summary>
/// Owns the rabbit count, the win and loss conditions, warning sounds and the statistics sent to
/// Kongregate.
/// </summary>
public class GameState : MonoBehaviour {
	private int currentRabbits;
	private int maxKill;
	private int killCount;
	public int maxRabbits = 200;
	private float gameTime;
	private float gameWonTime = float.PositiveInfinity;
	private float transitionToWinDelay = 1.9f;
	private GameObject audioController;
	
	// Time for which we suppress the same warning.
	private float minWarningInterval = 10.0f;
	private float lastWarningTime;
	
	private int peakPopulation;
	
	// Use this for initialization
	void Start () {		
		// Initialize audioController;
		lastWarningTime = Time.timeSinceLevelLoad;
		audioController = GameObject.Find("AudioController");
		
		if(audioController == null){ Debug.Log("Failed to find audio controller"); }
	}
	
	// Update is called once per frame
	void Update () {
	
		// Adds a delay between killing the last rabbit and the game switching over
		if(gameWonTime < float.PositiveInfinity)
		{
			float transitionWinTime = Time.timeSinceLevelLoad - gameWonTime;
			if(transitionWinTime >= transitionToWinDelay)
			{
				Application.LoadLevel("Winner");
			}
		}
	}
	
	public int GetMaxRabbits()
	{
		return maxRabbits;
	}
	
	public void AddRabbit() {
		
		int oldRabbits = currentRabbits;
		
		currentRabbits ++;
		if (currentRabbits == maxRabbits) {
			// Clearing audioController stops later AddRabbit calls from playing sounds before the
			// scene change.
			audioController = null;
			
			gameTime = Time.timeSinceLevelLoad;
			
			// Make object that holds it persist
			DontDestroyOnLoad(this);
			
			if(Kongregate.isConnected && !Kongregate.isGuest)
			{
				Kongregate.SubmitStat("TotalTimePlayed", (int)gameTime);
				Kongregate.SubmitStat("GamesLost", 1);
			}
			
			Application.LoadLevel("Loser");
		}
		else
		{
			// peak population
			if(currentRabbits > peakPopulation)
			{
				peakPopulation = currentRabbits;
			}
			
			// Update sound for new rabbits spawning
			if(audioController != null) 
			{
				AudioLibrary currAudio = audioController.GetComponent<AudioLibrary>();
				
				currAudio.PlaySound(AudioLibrary.SoundTypes.RabbitSpawn);
				
				if(Time.timeSinceLevelLoad - lastWarningTime > minWarningInterval)
				{
					// check for infestation
					float oldValue = (float)oldRabbits / (float)maxRabbits;
					float newValue = (float)currentRabbits / (float)maxRabbits;
					
					// transition from below 80% to above 80%
					if(oldValue < 0.8 && newValue > 0.8) 
					{
						lastWarningTime = Time.timeSinceLevelLoad;
						
						//warning sound
						currAudio.PlaySound(AudioLibrary.SoundTypes.Infestation);
					}
				}
			}
		}
	}
	
	// Will be called by asteroids on impact
	public void RemoveRabbits(int numRabbits) {
		
		int oldRabbits = currentRabbits;
		
		currentRabbits -= numRabbits;
		// Tracks the largest kill from a single impact.
		maxKill = Mathf.Max (maxKill, numRabbits);
		killCount += numRabbits;
		
		if(Kongregate.isConnected && !Kongregate.isGuest)
		{
			// Both stats are sent per impact.
			Kongregate.SubmitStat("BiggestSingleKill", numRabbits);
			Kongregate.SubmitStat("TotalKills", numRabbits);
		}
		
		// A kill can push the count below zero, and that still counts as a win.
		if (currentRabbits <= 0) {
			gameTime = Time.timeSinceLevelLoad;
			
			// Make object that holds it persist
			DontDestroyOnLoad(this);
			
			if(Kongregate.isConnected && !Kongregate.isGuest)
			{
				Kongregate.SubmitStat("TotalTimePlayed", (int)gameTime);
				Kongregate.SubmitStat("FastestWin",(int)gameTime);
				Kongregate.SubmitStat("FewestRabbitsToWin",killCount);
				Kongregate.SubmitStat("GameComplete", 1);
				Kongregate.SubmitStat("PeakPopulation", peakPopulation);
				Kongregate.SubmitStat("GamesWon", 1);
			}

			// Use a special win condition
			gameWonTime = gameTime;
		}
		else
		{
			//Play a random rabbit sound
			
			// Update sound for new rabbits dying
			if(audioController != null) 
			{
				AudioLibrary currAudio = audioController.GetComponent<AudioLibrary>();
				
				currAudio.PlaySound(AudioLibrary.SoundTypes.RabbitDeath);
				
				if(Time.timeSinceLevelLoad - lastWarningTime > minWarningInterval)
				{
					// check for endangered
					float oldValue = (float)oldRabbits / (float)maxRabbits;
					float newValue = (float)currentRabbits / (float)maxRabbits;
					
					// transition from above 20% to below 20%
					if(oldValue > 0.2 && newValue < 0.2) 
					{
						lastWarningTime = Time.timeSinceLevelLoad;
						
						//warning sound
						currAudio.PlaySound(AudioLibrary.SoundTypes.Endangered);
					}
				}
			}
		}
	}
	
	public int GetNumRabbits() {
		return currentRabbits;
	}
	
	public int GetMaxKill() {
		return maxKill;
	}
	
	public int GetKillCount() {
		return killCount;
	}
	
	public float GetGameTime() {
		return gameTime;
	}
	
	public float GetGameWonTime() {
		return gameWonTime;
	}
	
	public float GetTransitionToWinDelay() {
		return transitionToWinDelay;
	}
}

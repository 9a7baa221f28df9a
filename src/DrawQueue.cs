using UnityEngine;
using System;

/// <summary>
/// Keeps a three-slot asteroid queue and picks new types with odds that depend on the rabbit
/// population.
/// </summary>
public class DrawQueue : MonoBehaviour {
	// Assign these in editor
	public Texture standardAst;
	public Texture bigAst;
	public Texture clusterAst;
	public Texture speedAst;
	
	private GameObject gameState;
	
	Texture[] img = new Texture [4];
	static int QUEUE_SIZE = 3;
	/// <summary>
	/// Type indices: 0 standard, 1 big, 2 cluster, 3 speed, matching img.
	/// </summary>
	int[] queue = new int[QUEUE_SIZE];
	double[] standardSpawnRates = new double[4];
	double[] infestationSpawnRates = new double[4];
	double[] endangeredSpawnRates = new double[4];
	// Use this for initialization
	void Start () {
		gameState = GameObject.Find ("GameState");
		
		img[0] = standardAst;
		img[1] = bigAst;
		img[2] = clusterAst;
		img[3] = speedAst;
		
		// Each set adds up to 1.0; the last type takes whatever is left over.
		standardSpawnRates = new double[]{.60, .14, .04, .22};
		infestationSpawnRates = new double[]{.53, .20, .07, .20};
		endangeredSpawnRates = new double[]{.46, .10, .02, .42};
		
		
		queue[0] = 0;
		queue[1] = 0;
		// The fixed opening queue gives the player two standard asteroids, then a speed one.
		queue[2] = 3;
	}
	
	// Draws queue items, must be called from OnGUI in order to work properly
	public void DrawQueueItems() 
	{
		int spriteIndex = queue[0];
		// Drawn at x from the width of the image, but always at 48x48; queue[0] is at the bottom.
		int xpos = Screen.width - img[spriteIndex].width + 8;
		int ypos = 176;
		GUI.DrawTexture(new Rect(xpos, ypos, 48, 48), img[spriteIndex]);
		
		spriteIndex = queue[1];
		ypos = 118;
		GUI.DrawTexture(new Rect(xpos, ypos, 48, 48), img[spriteIndex]);
		
		spriteIndex = queue[2];
		ypos = 60;
		GUI.DrawTexture(new Rect(xpos, ypos, 48, 48),  img[spriteIndex]);
	}
	
	// return a random asteroid type
	int GetRandomAsteroid() 
	{
		int numRabbits = gameState.GetComponent<GameState>().GetNumRabbits();
		int maxRabbits = gameState.GetComponent<GameState>().GetMaxRabbits();
		double[] spawnRates = null;
		
		// > 80% = Infestation 
		if((double)numRabbits / maxRabbits > 0.80) 
		{
			spawnRates = infestationSpawnRates;
		}
		// < 20% = Saving our last rabbits!!!
		else if ((double)numRabbits / maxRabbits < 0.20) 
		{
			spawnRates = endangeredSpawnRates;
		}			
		// standard spawn rates
		else 
		{
			spawnRates = standardSpawnRates;
		}
		
		// 0 = standard asteroid, 1 = big, 2 = cluster, 3 = speed
		double rand = UnityEngine.Random.value;
		
		if (rand < spawnRates[0]) 
			return 0;
		if (rand < spawnRates[0] + spawnRates[1])
			return 1;
		if (rand < spawnRates[0] + spawnRates[1] + spawnRates[2])
			return 2;
		else
			return 3;
	}
	
	// Get the next item from the queue, and replace it at the end
	public int GetNextItem() 
	{
		// Returns the front item; the tail is picked with the population as it stands now.
		int returnVal = queue[0];
		queue[0] = queue[1];
		queue[1] = queue[2];
		queue[2] = GetRandomAsteroid();
		return returnVal;
	}
}

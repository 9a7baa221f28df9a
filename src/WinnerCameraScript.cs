/*
 * Shows end-of-game results: at scene start it reads elapsed time, kill count and largest kill
 * from the GameState object, writes them through the format strings into three text meshes,
 * destroys that object, then plays the winner sound if an AudioController exists.
 */
using UnityEngine;

public class WinnerCameraScript : MonoBehaviour {

	protected const string ScoreKey = "score";
	protected const string KillsKey = "kills";
	protected const string BigKillKey = "bigkill";

	
	public TextMesh ScoreText, KillsText, BigKillsText;
	protected string scoreFormat = "{0}";
	protected string killsFormat = "{0}";
	protected string bigKillsFormat = "{0} bunnies";
	
	void Start () 
	{
		GameObject state = GameObject.Find("GameState");
		if (state != null)
		{
			GameState gs = state.GetComponent<GameState>();
			string score = "";
			float gametime = gs.GetGameTime();
			// Truncates to whole seconds first, e.g. 125.7 becomes 125, giving 2 minutes and 5
			// seconds, shown as 02:05.
			int mins = (int)gametime / 60;
			int secs = (int)gametime % 60;
			
			if (mins < 10)
			{
				score+="0";
			}
			score+=mins;
			
			score+=":";
			
			if (secs < 10)
			{
				score+="0";
			}
			score+=secs;
			
			int kills = gs.GetKillCount();
			int highestKill = gs.GetMaxKill();
		
			ScoreText.text=string.Format(scoreFormat, score);
			KillsText.text=string.Format(killsFormat, kills.ToString());
			BigKillsText.text=string.Format(bigKillsFormat, highestKill.ToString());
			Destroy(state);
		}

		GameObject controller = GameObject.Find("AudioController");
		
		if(controller!= null)
			controller.GetComponent<AudioLibrary>().PlaySound(AudioLibrary.SoundTypes.Winner);

	}
}

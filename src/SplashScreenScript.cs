using UnityEngine;

public class SplashScreenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if(Kongregate.isConnected && !Kongregate.isGuest) {
            //submit stats to Kong at startup (in case they aren't already set)
            Kongregate.SubmitStat("BiggestSingleKill", 0);
            Kongregate.SubmitStat("TotalKills", 0);
            Kongregate.SubmitStat("TotalTimePlayedMSec", 0);
            Kongregate.SubmitStat("GamesWon", 0);
            Kongregate.SubmitStat("GamesLost", 0);
            Kongregate.SubmitStat("GameComplete 1", 0);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Leaves the splash on its first frame. The saved music volume (default 0.8) is applied as
        // the menu loads.
        Application.LoadLevel("Menu");
	    MusicManager.SetVolume(PlayerPrefs.GetFloat("Music Volume", 0.8f));
	}
}

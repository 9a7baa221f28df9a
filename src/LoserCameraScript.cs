/*
 * Fills in the end-of-game screen. It reads elapsed time, kill count and largest single kill from
 * the GameState object, writes them to the assigned text meshes, and destroys that object. It then
 * sets the failure text and plays the loser sound.
 */
using UnityEngine;

public class LoserCameraScript : MonoBehaviour {
    protected const string ScoreKey = "score";
    protected const string KillsKey = "kills";
    protected const string BigKillKey = "bigkill";
    
    protected const string FailTimeMessage = "You took too long!";
    protected const string FailPopulationMessage = "The bunny population got out of control!";

    public TextMesh ScoreText;
    public TextMesh KillsText;
    public TextMesh BigKillsText;
    public TextMesh FailText;

    protected string scoreFormat = "{0}";
    protected string killsFormat = "{0}";
    protected string bigKillsFormat = "{0} bunnies";

    private void Start() {
        GameObject game = GameObject.Find("GameState");

        // Without a GameState object the three score texts keep their existing content, but the
        // failure text and sound still run.
        if(game != null) {
            GameState gameState = game.GetComponent<GameState>();
            string time = string.Empty;

            float totalTime = gameState.GetGameTime();
            // The cast applies to totalTime before dividing, so 125.7 seconds gives 125 / 60 = 2
            // minutes and 125 % 60 = 5 seconds.
            int minutes = (int)totalTime / 60;
            int seconds = (int)totalTime % 60;

            // Zero-pads to two digits, so that example reads "02:05"; 100 minutes or more prints
            // all digits.
            if (minutes < 10) time += "0";
            time += minutes;

            time += ":";

            if (seconds < 10) time += "0";
            time += seconds;

            int kills = gameState.GetKillCount();
            int maxKill = gameState.GetMaxKill();

            ScoreText.text = string.Format(scoreFormat, time);
            KillsText.text = string.Format(killsFormat, kills.ToString());
            BigKillsText.text = string.Format(bigKillsFormat, maxKill.ToString());

            // Destroyed only after every value has been copied into the text meshes.
            Destroy(game);
        }

        FailText.text = FailPopulationMessage;

        GameObject audioController = GameObject.Find("AudioController");

        if(audioController != null) {
            audioController.GetComponent<AudioLibrary>().PlaySound(AudioLibrary.SoundTypes.Loser);
        }
    }
}

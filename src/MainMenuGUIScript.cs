/*
 * Draws the main-menu IMGUI overlay on each OnGUI pass. A texture button at bottom left toggles an
 * options box with music and SFX volume sliders, and a bottom-right area offers Kongregate sign-in
 * or a welcome line. Opening the box snapshots both volumes so RESET can restore them. Slider
 * changes apply at once and are stored in PlayerPrefs under "Music Volume" and "SFX Volume".
 */
using UnityEngine;

public class MainMenuGUIScript : MonoBehaviour {

	public Texture optionsButtonTexture;

	/// <summary>
	/// Whether the options box is shown; flipped by the options button and read in OnGUI.
	/// </summary>
	private bool options;

    /// <summary>
    /// Captured each time the box opens, not when it closes, so RESET returns to the values from
    /// the latest opening.
    /// </summary>
    private float oldMusicVolume;
    private float oldSFXVolume;

	// Use this for initialization
	void Start () {
		options = false;
	}

	void DrawOptionsButton(){
		int buttonWidth = optionsButtonTexture.width;
		int buttonHeight = optionsButtonTexture.height;
		
		float buttonX = 10;
		// The button is drawn at half the texture size with its bottom 10 pixels above the screen
		// edge; a 64-pixel-high texture gives a 32-pixel button at Screen.height - 42.
		float buttonY = Screen.height-(10+buttonHeight/2);
		
		//draw the button
		if(GUI.Button(new Rect(buttonX, buttonY, buttonWidth/2, buttonHeight/2), optionsButtonTexture)){
			options = !options;

            if(options) {
                oldMusicVolume = MusicManager.GetVolume();
                // Uses the same 0.5 default as ShowOptions, so a missing key snapshots the value
                // the slider shows.
                oldSFXVolume = PlayerPrefs.GetFloat("SFX Volume", 0.5f);
            }
		}
	}

	void ShowOptions() {
		//show a volume slider
		int sliderWidth = 200;
		int sliderHeight = 100;
		int buttonHeight = optionsButtonTexture.height;
		
		float sliderX = 10;
		// Places the 100-pixel box directly on top of the options button, using the same
		// half-height offset.
		float sliderY = Screen.height-(10+buttonHeight/2)-sliderHeight;
		
		//draw the group box
		GUI.Box(new Rect(sliderX, sliderY, sliderWidth, sliderHeight), "Options");
		
		//music
		GUI.Label(new Rect(sliderX+4, sliderY+20, 40, 20), "Music");
		float currentMusicVolume = MusicManager.GetVolume();
		float newMusicVolume = GUI.HorizontalSlider(new Rect(sliderX+44, sliderY+26, sliderWidth-48, 8), currentMusicVolume, 0.0f, 1.0f);
		// The 0.001 threshold makes an untouched slider skip the volume call and the prefs write
		// on that pass.
		if (Mathf.Abs(newMusicVolume - currentMusicVolume) > 0.001f){
			MusicManager.SetVolume(newMusicVolume);
			PlayerPrefs.SetFloat("Music Volume", newMusicVolume);
		}

		//sfx
		GUI.Label(new Rect(sliderX+4, sliderY+48, 40, 20), "SFX");
		// The SFX level is read back from PlayerPrefs each pass, not from AudioLibrary.
		float currentSFXVolume = PlayerPrefs.GetFloat("SFX Volume", 0.5f);
		float newSFXVolume = GUI.HorizontalSlider(new Rect(sliderX+44, sliderY+54, sliderWidth-48, 8), currentSFXVolume, 0.0f, 1.0f);
		if (Mathf.Abs(newSFXVolume - currentSFXVolume) > 0.001f){
			PlayerPrefs.SetFloat("SFX Volume", newSFXVolume);

		    GameObject audioController = GameObject.Find("AudioController");

            if(audioController != null) {
                audioController.GetComponent<AudioLibrary>().SetVolume(newSFXVolume);
                // Plays a sample sound after each SFX change so the new level can be heard.
                audioController.GetComponent<AudioLibrary>().PlaySound(AudioLibrary.SoundTypes.RabbitSpawn);
            }
		}

        // Restores both volumes live and writes both captured values back to prefs.
        if(GUI.Button(new Rect(sliderX+60, sliderY+76, sliderWidth-120, 20), "RESET")) {
            MusicManager.SetVolume(oldMusicVolume);
            GameObject audioController = GameObject.Find("AudioController");
            if(audioController != null) audioController.GetComponent<AudioLibrary>().SetVolume(oldSFXVolume);

            PlayerPrefs.SetFloat("Music Volume", oldMusicVolume);
		    PlayerPrefs.SetFloat("SFX Volume", oldSFXVolume);
        }
	}

    void DrawKongregateLogin() {
		int buttonWidth = 120;
		int buttonHeight = 40;
		
		// Anchors the 120x40 area to the bottom-right corner with a 10-pixel margin.
		float buttonX = Screen.width-(10+buttonWidth);
		float buttonY = Screen.height-(10+buttonHeight);

        // When not connected, nothing is drawn in this corner.
        if (Kongregate.isConnected) {
            if (Kongregate.isGuest) {
                //draw the button
                if(GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Log in to\nKongregate")) {
                    Kongregate.ShowSignIn();
                }
            }
            else {
                //show "welcome"
                GUI.Label(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Welcome,\n" + Kongregate.username);
            }
        }
    }

    void OnKongregateUserSignedIn(string userInfo) {
        if (Kongregate.isConnected && !Kongregate.isGuest) {
            Kongregate.SubmitStat("BiggestSingleKill", 0);
            Kongregate.SubmitStat("TotalKills", 0);
            Kongregate.SubmitStat("TotalTimePlayedMSec", 0);
            Kongregate.SubmitStat("GamesWon", 0);
            Kongregate.SubmitStat("GamesLost", 0);
            Kongregate.SubmitStat("GameComplete 1", 0);
        }
    }

	/// <summary>
	/// Drawn in this order each pass: options button, then the box if open, then the Kongregate
	/// area.
	/// </summary>
	void OnGUI() {
		DrawOptionsButton();

		if(options){
			ShowOptions();
		}

        DrawKongregateLogin();
	}
}

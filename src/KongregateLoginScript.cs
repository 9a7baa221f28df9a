/*
 * Shows a clickable 3D text label that follows the Kongregate sign-in state. It is hidden when not
 * connected, shows the username for a signed-in user, and shows a sign-in prompt for a guest.
 * Start and Update make the same three-way choice, and the mouse handlers highlight the label and
 * open sign-in only for a connected guest.
 */
using UnityEngine;

public class KongregateLoginScript : MonoBehaviour {
    void Start() {
        // Cyan is the resting colour; OnMouseEnter switches to yellow and OnMouseExit returns
        // here.
        this.renderer.material.color = Color.cyan;

        if (Kongregate.isConnected == false) {
            // Hidden rather than destroyed, so Update can show it again once a connection appears.
            this.renderer.enabled = false;
        }
        else if (Kongregate.isGuest == false) {
            this.GetComponent<TextMesh>().text = "Logged in as\n" + Kongregate.username;
            this.renderer.enabled = true;
        }
        else {
	        this.GetComponent<TextMesh>().text = "Log in to\nKongregate";
            this.renderer.enabled = true;
        }

    }

    /// <summary>
    /// Repeats the Start logic every frame, so the label follows sign-in changes without a scene
    /// reload. A guest's colour is left to OnMouseEnter and OnMouseExit.
    /// </summary>
    void Update() {
        if (Kongregate.isGuest == false) {
            this.renderer.material.color = Color.cyan;
        }

        if (Kongregate.isConnected == false) {
            this.renderer.enabled = false;
        }
        else if (Kongregate.isGuest == false) {
            this.GetComponent<TextMesh>().text = "Logged in as\n" + Kongregate.username;
            this.renderer.enabled = true;
        }
        else {
	        this.GetComponent<TextMesh>().text = "Log in to\nKongregate";
            this.renderer.enabled = true;
        }
    }

    void OnMouseEnter() {
        if (Kongregate.isConnected && Kongregate.isGuest) {
            // The highlight is limited to the case where clicking does something, matching
            // OnMouseDown.
            this.renderer.material.color = Color.yellow;
        }
    }

    void OnMouseExit() {
        // Resets for every state, so a highlight never outlasts the pointer.
        this.renderer.material.color = Color.cyan;
    }

    void OnMouseDown() {
        if (Kongregate.isConnected && Kongregate.isGuest) {
            Kongregate.ShowSignIn();
        }
    }

    void OnKongregateUserSignedIn(string userInfo) {
        // The userInfo argument is not read; only the Kongregate flags decide whether to submit.
        if (Kongregate.isConnected && !Kongregate.isGuest) {
            // Each stat is sent with value zero.
            Kongregate.SubmitStat("BiggestSingleKill", 0);
            Kongregate.SubmitStat("TotalKills", 0);
            Kongregate.SubmitStat("TotalTimePlayedMSec", 0);
            Kongregate.SubmitStat("GamesWon", 0);
            Kongregate.SubmitStat("GamesLost", 0);
            Kongregate.SubmitStat("GameComplete 1", 0);
        }
    }
}

/*
 * For a connected guest, registers a login listener in the hosting page through JavaScript. On
 * sign-in it sends user id, username and auth token, joined by '|', to OnKongregateUserSignedIn on
 * the object named MainMenuScript. That handler then submits zero for each stat once the user is
 * no longer a guest.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
        if(Kongregate.isConnected && Kongregate.isGuest) {
            Application.ExternalEval(
                "kongregate.services.addEventListener('login', function(){" +
                "   var services = kongregate.services;" +
                "   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
                "   kongregateUnitySupport.getUnityObject().SendMessage('MainMenuScript', 'OnKongregateUserSignedIn', params);" +
                "});");
        }
    }

    void OnKongregateUserSignedIn(string userInfo) {
        // The joined userInfo string is not parsed; only the flags are checked.
        if (Kongregate.isConnected && !Kongregate.isGuest) {
            Kongregate.SubmitStat("BiggestSingleKill", 0);
            Kongregate.SubmitStat("TotalKills", 0);
            Kongregate.SubmitStat("TotalTimePlayedMSec", 0);
            Kongregate.SubmitStat("GamesWon", 0);
            Kongregate.SubmitStat("GamesLost", 0);
            Kongregate.SubmitStat("GameComplete 1", 0);
        }
    }
}

// Stand-in for the portal's sign-in and stats API: the host sets who is signed in (not connected
// unless it says so); stats and the sign-in box are printed, nothing is sent anywhere.
public static class Kongregate {
	public static bool isConnected;
	public static bool isGuest = true;
	public static string username = "Guest";

	public static void SubmitStat(string statName, int value) {
		UnityEngine.Engine.Print("stat: " + statName + " = " + value);
	}

	public static void ShowSignIn() {
		UnityEngine.Engine.Print("portal: the sign-in box opens");
	}
}

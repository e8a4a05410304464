// Stand-in for the Play Game Services plug-in (sign-in and cloud save): it reaches no server and
// keeps in memory whether the player is signed in and each key's cloud value.
using System;
using System.Collections.Generic;

public static class PlayGameServices {
	public static bool signedIn;
	public static Dictionary<int, string> cloudData = new Dictionary<int, string>();
	static Dictionary<int, string> stagedData = new Dictionary<int, string>();
	public static Action<int, string> loadCloudDataForKeySucceededEvent;

	public static bool isSignedIn() { return signedIn; }

	public static void setStateData(string data, int key) { stagedData[key] = data; }

	public static void updateCloudDataForKey(int key, bool resolveConflicts) { cloudData[key] = stagedData[key]; }

	// Raises the load-succeeded event with the key's stored value, null where there is none.
	public static void loadCloudDataForKey(int key) {
		string data;
		cloudData.TryGetValue(key, out data);
		loadCloudDataForKeySucceededEvent(key, data);
	}
}

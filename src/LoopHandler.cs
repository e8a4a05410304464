/*
 * Keeps a coin balance in PlayerPrefs and syncs the purchased part with a Play Games cloud slot.
 * Start loads the local values, registers the cloud and AdColony callbacks, and asks for cloud
 * data if the player is signed in. The first load that returns a positive value adds it to the
 * purchased coins. Later loads only push the local total up when the cloud holds less. The
 * AdColony callbacks add reward coins and pause or resume music on iOS.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {
	
	public static bool gameInPause;
	
	//Set in the scene
	public TextMesh textCoinsAvailable01;
	public TextMesh textCoinsAvailable02;
	public TextMesh textCoinsAvailable03;
	public int devicePlatform;
	public bool isSamsungAndroidMarket;
	public int enableMusic = 1;
	
	public int loopMainState;
	public int availableCoins;
	public int lastAvailableCoins;
	public int purchasedCoinsAmount;
	private bool needFetchingCoins;
	
	//Platforms
	[System.NonSerialized]
	public static int PLATFORM_IOS = 1;
	
	//Loop states
	[System.NonSerialized]
	public static int PLAY_STATE = 1;
	[System.NonSerialized]
	public static int GAMEOVER_STATE = 2;
	[System.NonSerialized]
	public static int PAUSE_STATE = 3;
	
	//Cloud save keys
	[System.NonSerialized]
	public static int CLOUD_COINS_KEY = 0;
	
	public virtual void Start () {
		availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
		purchasedCoinsAmount = PlayerPrefs.GetInt("purchasedCoinsAmount", 0);
		// The value 2 marks that a cloud merge has already happened. Any other value means a fetch
		// is still needed.
		needFetchingCoins = PlayerPrefs.GetInt("need_coins", 0) != 2;
		
		PlayGameServices.loadCloudDataForKeySucceededEvent += LoadCloudDataForKeySucceededEvent;
		AdColony.OnV4VCResult = OnV4VCResult;
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		
		if (PlayGameServices.isSignedIn())
			PlayGameServices.loadCloudDataForKey(CLOUD_COINS_KEY);
	}
	
	void LoadCloudDataForKeySucceededEvent (int key, string data){

		int parsedData = 0;
		
		if (needFetchingCoins)
		{
			if ((Application.internetReachability != NetworkReachability.NotReachable) && !isSamsungAndroidMarket && PlayGameServices.isSignedIn())
			{
				if (data != null)
					parsedData = int.Parse(data);
				
				// If the data is null or not positive, the flag stays set and the merge is retried
				// on a later load.
				if (parsedData > 0)
				{
					needFetchingCoins = false;
					PlayerPrefs.SetInt("need_coins", 2);
					
					// For example, local 50 plus cloud 30 gives 80 purchased coins. availableCoins
					// is replaced by this total, not added to. Since 30 < 80, the cloud is then
					// updated to 80.
					purchasedCoinsAmount += parsedData;
					availableCoins = purchasedCoinsAmount;
					
					// When the local purchased amount was 0, the sum equals the cloud value and
					// nothing is uploaded.
					if (parsedData < purchasedCoinsAmount)
					{
						PlayGameServices.setStateData(purchasedCoinsAmount.ToString(), key);
						PlayGameServices.updateCloudDataForKey(key, true);
					}
					
					textCoinsAvailable01.text = availableCoins.ToString();
					textCoinsAvailable02.text = availableCoins.ToString();
					textCoinsAvailable03.text = availableCoins.ToString();
					
					lastAvailableCoins = availableCoins;
					
					PlayerPrefs.SetInt("availableCoins", availableCoins);
					PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
					PlayerPrefs.Save();
				}
			}
		}
		else
		{
			if ((Application.internetReachability != NetworkReachability.NotReachable) && !isSamsungAndroidMarket && PlayGameServices.isSignedIn())
			{
				if (data != null)
					parsedData = int.Parse(data);
				
				// This only raises the cloud value. A larger cloud value is left alone.
				if ((parsedData > 0) && (parsedData < purchasedCoinsAmount))
				{
					PlayGameServices.setStateData(purchasedCoinsAmount.ToString(), key);
					PlayGameServices.updateCloudDataForKey(key, true);
				}
			}
		}
	}
	public virtual void OnV4VCResult (bool success, string name, int amount){
		if (success) {
			// Reloads the stored balance before adding the reward, then saves it at once.
			availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
			availableCoins += amount;
			PlayerPrefs.SetInt("availableCoins", availableCoins);
			PlayerPrefs.Save();
		}
	}
	public virtual void OnVideoStarted (){
		if (devicePlatform == PLATFORM_IOS)
			if (enableMusic == 1)
				AudioManager.PauseMusic();
	}
	public virtual void OnVideoFinished (){
		if (devicePlatform == PLATFORM_IOS) {
			if (enableMusic == 1) {
				// Any other loop state gets menu music. During PAUSE_STATE, no music is restarted.
				if ((loopMainState != PLAY_STATE) && (loopMainState != GAMEOVER_STATE) && (loopMainState != PAUSE_STATE))
					AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
				else
					if (loopMainState != PAUSE_STATE)
						AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
			}
		}
	}
}

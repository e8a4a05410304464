/*
 * These xUnit tests drive the bazooka explosion and smoke handlers frame by frame, and exercise
 * the loop handler's cloud coin merge and its rewarded video callbacks, on the stub engine and
 * plug-ins. The constructor resets the shared statics that each test reads: a 1/16 second frame,
 * unpaused, and online. The helpers build each handler on a new GameObject. Loop seeds PlayerPrefs
 * and the stub cloud before calling Start, so Start sees that state, and AssertCoins and
 * AssertMusic read the results back from the same statics.
 */
using UnityEngine;
using Xunit;

// One class: the tests share static state (the engine's, PlayerPrefs, the plug-ins), so they run one at a time.
public class GameTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets a fresh shot.
	/// </summary>
	Transform shot = new GameObject().transform;

	public GameTests() {
		shot.parent = new Transform();
		// A 0.0625 s frame makes the explosion grow 0.25 a frame with maxSize 2, so it reaches
		// full size at frame 8.
		Time.deltaTime = 0.0625f;
		// A test that leaves this true would freeze the handlers in the next test.
		LoopHandler.gameInPause = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	BazookaExplosionHandler Explosion() {
		BazookaExplosionHandler explosion = new GameObject().AddComponent<BazookaExplosionHandler>();
		explosion.bazookaShootTransform = shot;
		explosion.maxSize = 2;
		// Disabling the collider lets the explosion test show that InitElement turns it back on.
		explosion.collider.enabled = false;
		explosion.InitElement(1, 2, 3);
		return explosion;
	}

	BazookaSmokeHandler Smoke() {
		BazookaSmokeHandler smoke = new GameObject().AddComponent<BazookaSmokeHandler>();
		smoke.bazookaShootTransform = shot;
		smoke.bazookaSmokeParticle = new ParticleSystem();
		smoke.InitElement(1, 2, 3, 0);
		return smoke;
	}

	static LoopHandler Loop(int coins, int needCoins, string cloudCoins, bool signedIn = true) {
		PlayerPrefs.SetInt("availableCoins", coins);
		PlayerPrefs.SetInt("purchasedCoinsAmount", coins);
		PlayerPrefs.SetInt("need_coins", needCoins);
		PlayGameServices.cloudData[LoopHandler.CLOUD_COINS_KEY] = cloudCoins;
		PlayGameServices.signedIn = signedIn;
		// This drops any handler a previous test's loop left on the event, so only this loop's
		// Start can answer a load.
		PlayGameServices.loadCloudDataForKeySucceededEvent = null;
		LoopHandler loop = new GameObject().AddComponent<LoopHandler>();
		loop.devicePlatform = LoopHandler.PLATFORM_IOS;
		loop.textCoinsAvailable01 = new TextMesh();
		loop.textCoinsAvailable02 = new TextMesh();
		loop.textCoinsAvailable03 = new TextMesh();
		// Start runs last so that it reads the seeded coins and cloud value.
		loop.Start();
		return loop;
	}

	static void AssertCoins(int coins, int needCoins, string cloudCoins) {
		Assert.Equal(coins, PlayerPrefs.GetInt("availableCoins", 0));
		Assert.Equal(needCoins, PlayerPrefs.GetInt("need_coins", 0));
		// The cloud holds text, so the expected value is compared as a string.
		Assert.Equal(cloudCoins, PlayGameServices.cloudData[LoopHandler.CLOUD_COINS_KEY]);
	}

	static void AssertMusic(int music, bool playing) {
		Assert.Same(AudioManager.musicClips[music], AudioManager.musicSource.clip);
		Assert.Equal(playing, AudioManager.musicSource.isPlaying);
	}

	[Fact]
	public void ExplosionGrowsAndFadesInThenShrinksAndDeactivates() {
		BazookaExplosionHandler explosion = Explosion();
		Material material = explosion.renderer.material;
		Assert.True(explosion.collider.enabled);
		Assert.Equal(0, explosion.transform.localScale.x);
		Assert.Equal(0.1f, material.GetColor("_TintColor").a);
		for (int frame = 1; frame <= 17; frame++) {
			explosion.Update();
			// The offset scrolls 0.1875 a frame and wraps back below 1.
			Assert.InRange(material.mainTextureOffset.y, 0, 1);
			// By frame 8, scale is 8 × 0.25 = 2, which is maxSize, and alpha has risen from 0.1 to
			// 1.
			if (frame == 8) {
				Assert.Equal(2, explosion.transform.localScale.x);
				Assert.Equal(1, material.GetColor("_TintColor").a);
			}
			// From frame 9 onward the explosion is DEAD and shrinks by 0.25 a frame, reaching zero
			// at frame 16.
			Assert.Equal(frame <= 8 ? BazookaExplosionHandler.LIVE : BazookaExplosionHandler.DEAD, explosion.state);
		}
		Assert.Equal(0, explosion.transform.localScale.x);
		// At zero scale the object stays active until one more Update turns it off.
		Assert.True(explosion.gameObject.activeSelf);
		explosion.Update();
		Assert.False(explosion.gameObject.activeSelf);
	}

	[Fact]
	public void SmokeFollowsTheShotWhileLiveAndStopsEmittingWhenDead() {
		BazookaSmokeHandler smoke = Smoke();
		Assert.Same(shot.parent, smoke.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), smoke.transform.position);
		shot.position = new Vector3(4, 5, 6);
		smoke.Update();
		Assert.True(smoke.bazookaSmokeParticle.enableEmission);
		Assert.Equal(shot.position, smoke.transform.position);
		smoke.state = BazookaSmokeHandler.DEAD;
		smoke.Update();
		Assert.False(smoke.bazookaSmokeParticle.enableEmission);
	}

	[Fact]
	public void APausedGameMovesNeitherAndALongFrameCountsAsOneSixteenth() {
		BazookaExplosionHandler explosion = Explosion();
		BazookaSmokeHandler smoke = Smoke();
		LoopHandler.gameInPause = true;
		shot.position = new Vector3(4, 5, 6);
		explosion.Update();
		smoke.Update();
		// While paused, neither handler reacts: the scale stays 0 and the smoke keeps its start
		// position.
		Assert.Equal(0, explosion.transform.localScale.x);
		Assert.Equal(new Vector3(1, 2, 3), smoke.transform.position);
		LoopHandler.gameInPause = false;
		Time.deltaTime = 1;
		explosion.Update();
		// A 1 s frame grows the explosion only 0.25, the same as one 1/16 s frame.
		Assert.Equal(0.25f, explosion.transform.localScale.x);
	}

	[Fact]
	public void CloudCoinsAreMergedOnceIntoTheLocalBalance() {
		// The 30 local plus 50 in the cloud gives 80, written to the balance, the purchased count,
		// the label and back to the cloud, and need_coins becomes 2.
		LoopHandler loop = Loop(30, 0, "50");
		Assert.Equal("80", loop.textCoinsAvailable02.text);
		Assert.Equal(80, PlayerPrefs.GetInt("purchasedCoinsAmount", 0));
		AssertCoins(80, 2, "80");
		// A second load of the same cloud value does not add it again.
		PlayGameServices.loadCloudDataForKey(LoopHandler.CLOUD_COINS_KEY);
		AssertCoins(80, 2, "80");
	}

	[Fact]
	public void WithNoFetchPendingOnlyALowerPositiveCloudValueIsOverwritten() {
		// With need_coins at 2, a cloud value of 20, lower than the 30 held here, is replaced. A
		// cloud value of "0" is left as it is.
		Loop(30, 2, "20");
		AssertCoins(30, 2, "30");
		Loop(30, 2, "0");
		AssertCoins(30, 2, "0");
	}

	[Fact]
	public void OfflineOrSignedOutNothingChanges() {
		// Offline, Start changes nothing. Signed out, even a forced load changes nothing.
		Application.internetReachability = NetworkReachability.NotReachable;
		Loop(30, 0, "50");
		AssertCoins(30, 0, "50");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Loop(30, 0, "50", false);
		PlayGameServices.loadCloudDataForKey(LoopHandler.CLOUD_COINS_KEY);
		AssertCoins(30, 0, "50");
	}

	[Fact]
	public void ARewardedVideoAddsItsCoinsAndAFailedOneNone() {
		Loop(30, 2, "30");
		// 30 + 25 = 55, and a failed video adds nothing.
		AdColony.PlayRewardedVideo(true, 25);
		Assert.Equal(55, PlayerPrefs.GetInt("availableCoins", 0));
		AdColony.PlayRewardedVideo(false, 25);
		Assert.Equal(55, PlayerPrefs.GetInt("availableCoins", 0));
	}

	[Fact]
	public void AVideoInTheMenuResumesTheMenuMusic() {
		Loop(30, 2, "30");
		AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
		AdColony.PlayRewardedVideo(true, 25);
		// The loop starts in the menu, so after the video the menu clip plays in place of the
		// in-game one.
		AssertMusic(AudioManager.MENU_MUSIC, true);
	}

	[Fact]
	public void AVideoResumesTheInGameMusicInPlayAndNothingInPause() {
		LoopHandler loop = Loop(30, 2, "30");
		loop.loopMainState = LoopHandler.PLAY_STATE;
		AdColony.PlayRewardedVideo(true, 25);
		AssertMusic(AudioManager.INGAME_MUSIC, true);
		loop.loopMainState = LoopHandler.PAUSE_STATE;
		// In the pause state the video leaves the in-game clip stopped.
		AdColony.PlayRewardedVideo(true, 25);
		AssertMusic(AudioManager.INGAME_MUSIC, false);
	}

	[Fact]
	public void OffIosOrWithTheMusicOffAVideoLeavesTheMusicAlone() {
		LoopHandler loop = Loop(30, 2, "30");
		AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
		// Off iOS, or with enableMusic at 0, the video leaves the music as it was.
		loop.devicePlatform = 0;
		AdColony.PlayRewardedVideo(true, 25);
		AssertMusic(AudioManager.INGAME_MUSIC, true);
		loop.devicePlatform = LoopHandler.PLATFORM_IOS;
		loop.enableMusic = 0;
		AdColony.PlayRewardedVideo(true, 25);
		AssertMusic(AudioManager.INGAME_MUSIC, true);
	}
}

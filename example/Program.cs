// Plays the engine's part: makes the objects a scene would hold, calls Start and Update each frame,
// and stands for the shot's code and the player's services.
using System;
using UnityEngine;

// Each simulated frame is a sixtieth of a second, since the handlers read Time.deltaTime as if the
// engine had set it.
Time.deltaTime = 1f / 60;
GameObject shot = new GameObject();
// The shot needs a parent because the smoke's InitElement takes that parent, as the smoke test
// checks.
shot.transform.parent = new Transform();

BazookaExplosionHandler explosion = new GameObject().AddComponent<BazookaExplosionHandler>();
explosion.bazookaShootTransform = shot.transform;
explosion.maxSize = 1.5f;
explosion.InitElement(0, 1, 0);
// The loop has no frame limit. It stops only once an Update deactivates the explosion's object.
for (int frame = 0; explosion.gameObject.activeSelf; frame++) {
	explosion.Update();
	// This prints every fifth frame, plus the final one, where active reads false.
	if (frame % 5 == 0 || !explosion.gameObject.activeSelf)
		Console.WriteLine("explosion frame " + frame + ": state " + explosion.state + ", scale " + explosion.transform.localScale.x + ", alpha " + explosion.renderer.material.GetColor("_TintColor").a + ", active " + explosion.gameObject.activeSelf);
}

BazookaSmokeHandler smoke = new GameObject().AddComponent<BazookaSmokeHandler>();
smoke.bazookaShootTransform = shot.transform;
smoke.bazookaSmokeParticle = new ParticleSystem();
smoke.InitElement(0, 1, 0, 1);
for (int frame = 1; frame <= 4; frame++) {
	// The shot moves 0.5 along x each frame, and a live smoke copies the shot's position on
	// Update.
	shot.transform.position = new Vector3(frame * 0.5f, 1, 0);
	if (frame == 4)
		smoke.state = BazookaSmokeHandler.DEAD;
	smoke.Update();
	Console.WriteLine("smoke frame " + frame + ": state " + smoke.state + ", x " + smoke.transform.position.x + ", emission " + smoke.bazookaSmokeParticle.enableEmission);
}

PlayerPrefs.SetInt("purchasedCoinsAmount", 30);
PlayerPrefs.SetInt("availableCoins", 30);
// setStateData only stages the value, so it must come before updateCloudDataForKey, which copies
// the staged value for the key into the cloud.
PlayGameServices.setStateData("50", LoopHandler.CLOUD_COINS_KEY);
PlayGameServices.updateCloudDataForKey(LoopHandler.CLOUD_COINS_KEY, true);
PlayGameServices.signedIn = true;
LoopHandler loop = new GameObject().AddComponent<LoopHandler>();
loop.devicePlatform = LoopHandler.PLATFORM_IOS;
loop.textCoinsAvailable01 = new TextMesh();
loop.textCoinsAvailable02 = new TextMesh();
loop.textCoinsAvailable03 = new TextMesh();
loop.Start();
// In the test with this same setup (30 local, "50" in the cloud), Start saves 80 and sets
// need_coins to 2.
Console.WriteLine("30 coins here, 50 in the cloud: labels " + loop.textCoinsAvailable01.text + " " + loop.textCoinsAvailable02.text + " " + loop.textCoinsAvailable03.text + ", saved " + PlayerPrefs.GetInt("availableCoins", 0) + ", need_coins " + PlayerPrefs.GetInt("need_coins", 0));

AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
// The += keeps any handler already on the event, and this one runs after those. The printout
// therefore shows the music state they left.
AdColony.OnVideoStarted += () => Console.WriteLine("video started: music playing " + AudioManager.musicSource.isPlaying);
AdColony.PlayRewardedVideo(true, 25);
// In the tests, a successful video adds its amount to availableCoins and resumes the menu music
// when the loop is in the menu.
Console.WriteLine("after a 25 coin video: saved " + PlayerPrefs.GetInt("availableCoins", 0) + ", " + AudioManager.musicSource.clip.name + " playing " + AudioManager.musicSource.isPlaying);

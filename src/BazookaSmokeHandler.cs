/*
 * Keeps a smoke particle emitter attached to the bazooka shot. While LIVE, it follows the shot's
 * parent, turns emission on and copies the shot's world position every frame. When DEAD, it only
 * turns emission off and leaves the object active. Updates are skipped while
 * LoopHandler.gameInPause is set.
 */
using UnityEngine;

[System.Serializable]
public class BazookaSmokeHandler : MonoBehaviour {
	
	//States
	[System.NonSerialized]
	public static int BORN = 0;
	
	public int state = LIVE;
	
	private Transform objectTransform;
	private Renderer objectRenderer;
	
	private float timeCounter;
	
	public Transform bazookaShootTransform;
	public ParticleSystem bazookaSmokeParticle;
	
	//Element states
	[System.NonSerialized]
	public static int LIVE = 1;
	[System.NonSerialized]
	public static int DEAD = 2;
	
	public virtual void InitElement(float x, float y, float z, int dir) {
		state = LIVE;
		
		if (objectTransform == null)
			objectTransform = transform;
		
		if (objectRenderer == null)
			objectRenderer = renderer;
		
		// Uses the shot's parent, not the shot itself, so the smoke is a sibling of the shot.
		objectTransform.parent = bazookaShootTransform.parent;
		objectTransform.position = new Vector3(x, y, z);
	}
	
	public virtual void Update () {
		
		if (LoopHandler.gameInPause)
			return;
		
		float delta = Time.deltaTime;
		
		if (delta > 0.0625f)
			delta = 0.0625f;
		
		if (state == LIVE) {
		
			//Follow bazooka
			if (objectTransform.parent != bazookaShootTransform.parent)
				objectTransform.parent = bazookaShootTransform.parent;
			
			if (!bazookaSmokeParticle.enableEmission)
				bazookaSmokeParticle.enableEmission = true;
			
			// Snaps to the shot's world position each frame, so the emitter trails the shot.
			objectTransform.position = new Vector3(bazookaShootTransform.position.x, bazookaShootTransform.position.y, bazookaShootTransform.position.z);
		}
		else if (state == DEAD) {
			bazookaSmokeParticle.enableEmission = false;
		}		
	}	
}

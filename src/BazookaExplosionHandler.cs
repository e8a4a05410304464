/*
 * Animates an explosion that grows from zero scale to maxSize while its tint alpha fades in and
 * its texture scrolls, then shrinks and fades out and finally deactivates its GameObject.
 * InitElement must run first: it caches the transform and renderer, resets state, alpha and scale,
 * and places the object. Update then moves it from LIVE to DEAD to inactive. Nothing happens while
 * LoopHandler.gameInPause is set, and each step is capped at 0.0625 s.
 */
using UnityEngine;

[System.Serializable]
public class BazookaExplosionHandler : MonoBehaviour {
	
	/// <summary>
	/// Starts as LIVE (1). InitElement sets it back to LIVE on each reuse.
	/// </summary>
	public int state = LIVE;
	
	private Transform objectTransform;
	private Renderer objectRenderer;
	
	/// <summary>
	/// With the default of 0, the first LIVE frame sees 0 &gt;= 0 and switches straight to DEAD.
	/// </summary>
	public  float maxSize    = 0;
	public  float scaleSpeed = 4;
		
	private Color colorExplosion;
	
	public Transform bazookaShootTransform;
	
	//Element states
	[System.NonSerialized]
	public static int LIVE = 1;
	[System.NonSerialized]
	public static int DEAD = 2;
	
	public virtual void InitElement(float x, float y, float z) {
		state = LIVE;
		
		// Turns the collider back on for an object that was reinitialised.
		if (collider.enabled == false)
			collider.enabled = true;
		
		if (objectTransform == null)
			objectTransform = transform;
		
		if (objectRenderer == null)
			objectRenderer = renderer;
		
		objectTransform.parent = bazookaShootTransform;
		
		// Keeps a copy of the tint colour so that Update can change the alpha and write it back
		// each frame. Alpha starts at 0.1.
		colorExplosion = objectRenderer.material.GetColor("_TintColor");
		colorExplosion.a = 0.1f;
		objectRenderer.material.SetColor("_TintColor", colorExplosion);
		 
		objectTransform.localScale = new Vector3(0, 0, 0);
		 
		objectTransform.position = new Vector3(x, y, z);
	}
	
	public virtual void Update () {
		
		if (LoopHandler.gameInPause)
			return;
		
		float delta = Time.deltaTime;
		
		// Caps a long frame at 1/16 s. With scaleSpeed 4, one step adds at most 0.25 to the scale.
		if (delta > 0.0625f)
			delta = 0.0625f;
		
		if (state == LIVE) {
		
			//Follow bazooka
			if (objectTransform.parent != bazookaShootTransform.parent)
				objectTransform.parent = bazookaShootTransform.parent;
			
			// The x component stands for the uniform scale. Growth stops once it reaches maxSize.
			if (objectTransform.localScale.x >= maxSize)
				state = DEAD;
			else {
				
				float newScale = objectTransform.localScale.x + delta*scaleSpeed;
				objectTransform.localScale = new Vector3(newScale, newScale, newScale);
				
				// Fades in at 2.5 per second, clamped to 0..1. Starting from 0.1, alpha reaches 1
				// after 0.36 s.
				colorExplosion.a = Mathf.Clamp(colorExplosion.a + delta*2.5f, 0, 1);
				objectRenderer.material.SetColor("_TintColor", colorExplosion);
				
				objectRenderer.material.mainTextureOffset = new Vector2(objectRenderer.material.mainTextureOffset.x,objectRenderer.material.mainTextureOffset.y+delta*3f);
				// Wraps the vertical offset back by 1, so the offset stays small while the texture
				// keeps scrolling.
				if (objectRenderer.material.mainTextureOffset.y > 1) {
					objectRenderer.material.mainTextureOffset = new Vector2(objectRenderer.material.mainTextureOffset.x,objectRenderer.material.mainTextureOffset.y-1);
				}
			}
		}
		else if (state == DEAD) {
			// Once the scale has shrunk to zero or below, the object is switched off until
			// InitElement is called again.
			if (objectTransform.localScale.x <= 0) {
				gameObject.SetActive(false);
			}
			else {
				
				float newScale = objectTransform.localScale.x - delta*scaleSpeed;
				objectTransform.localScale = new Vector3(newScale, newScale, newScale);
				colorExplosion.a = colorExplosion.a - delta*2.5f;
				objectRenderer.material.SetColor("_TintColor", colorExplosion);
				
				objectRenderer.material.mainTextureOffset = new Vector2(objectRenderer.material.mainTextureOffset.x,objectRenderer.material.mainTextureOffset.y+delta*3f);
				if (objectRenderer.material.mainTextureOffset.y > 1) {
					objectRenderer.material.mainTextureOffset = new Vector2(objectRenderer.material.mainTextureOffset.x,objectRenderer.material.mainTextureOffset.y-1);
				}
			}
		}
	}	
}

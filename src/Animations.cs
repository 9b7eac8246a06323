/*
 * Holds three small behaviours. The first copies a target's position every frame. The second loads
 * the main menu on any key or click. The third is a flipbook that steps a material's texture
 * offset through equal frames along one axis.
 */
using UnityEngine;

public class ColliderFollow : MonoBehaviour {
	public Transform target;
	private Transform myTransform;
	
	private void Start()
	{
		myTransform = transform;
	}
	
	private void Update()
	{
		myTransform.position = target.position;
	}
}
public class SplashScreen : MonoBehaviour {
	
	void Update()
	{
		if (Input.anyKey || Input.GetMouseButtonDown(0))
		{
			LoadMainMenu();
		}
	}
	
	private void LoadMainMenu() 
	{
		LoadingScreen.LoadLevel(Game.Singleton.mainMenuLevel);	
	}
}
public class UVAnimation : MonoBehaviour {
	
	private Material animMaterial;
	
	private float timer = 0;
	private int frameCount = 0;
	private int currentFrame = 0;
	public float frameSize;
	public float secondsPerFrame = 0.3333f;
	
	public bool animateVnotU = true;
	
	void Start()
	{
		// Works on its own copy of the material, so offset changes affect only this renderer.
		animMaterial = new Material(renderer.material);
		Vector2 scale = animMaterial.mainTextureScale;
		if (animateVnotU)
		{
			// The scale shrinks the texture to one frame. A 256-pixel-high texture with frameSize
			// 64 gives scale 0.25 and frameCount 4.
			scale.y = frameSize / animMaterial.mainTexture.height;
			frameCount = Mathf.FloorToInt(animMaterial.mainTexture.height / frameSize);
		}
		else
		{
			scale.x = frameSize / animMaterial.mainTexture.width;
			frameCount = Mathf.FloorToInt(animMaterial.mainTexture.width / frameSize);
		}
		animMaterial.mainTextureScale = scale;
		renderer.material = animMaterial;
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		
		// The timer resets to 0 rather than subtracting secondsPerFrame, so time beyond one frame
		// is dropped.
		if (timer >= secondsPerFrame)
		{
			currentFrame++;
			
			if (currentFrame >= frameCount)
			{
				currentFrame = 0;
			}
			
			Vector2 offset = animMaterial.mainTextureOffset;
				
			if (animateVnotU)
			{
				// The offset is the frame index times one frame's share: frame 3 with scale 0.25
				// gives 0.75, and the frame after the last wraps to 0.
				offset.y = currentFrame * animMaterial.mainTextureScale.y;
			}
			else
			{
				offset.x = currentFrame * animMaterial.mainTextureScale.x;
			}
			
			animMaterial.mainTextureOffset = offset;
			timer = 0;
		}
	}
}

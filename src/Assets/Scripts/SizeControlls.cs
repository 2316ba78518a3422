/*
 * Scales this GUITexture on Awake so its height is percentOfScreenHeight of the screen, keeping
 * the texture's aspect.
 */
using UnityEngine;

[System.Serializable]
public class SizeControlls : MonoBehaviour {
	public float percentOfScreenHeight = 0.1f;
	
	public void Awake()
	{
		SetScale ();
	}
		
	public void SetScale()
	{
		float screenAspect = Screen.width*1.0f/(Screen.height*1.0f);
		float textureHeight = guiTexture.texture.height*1.0f;
		float textureWidth = guiTexture.texture.width*1.0f;
		float textureAspect = textureWidth/textureHeight;
		float currentScreenPercent = percentOfScreenHeight;
		// E.g. 0.1 height, 16:9 screen and square texture give an x scale of 0.05625.
		transform.localScale = new Vector3(currentScreenPercent/screenAspect*textureAspect,currentScreenPercent,1);
	}
}

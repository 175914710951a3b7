using UnityEngine;

public class clAuxFunctions
{
	/// <summary>
	/// The save folder with a trailing separator, so a file name can be appended.
	/// </summary>
	public static string mGetApplicationSavePath()
	{
		return Application.persistentDataPath + "/";
	}
	
	public static string mFormatValue(int aValue)
	{
		return aValue.ToString();
	}
	
	public static void mSetTextureOnSpriteRenderer(Texture2D aTexture, SpriteRenderer aSpriteRenderer)
	{
		aSpriteRenderer.sprite = Sprite.Create(aTexture, new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f), 100);
	}
}

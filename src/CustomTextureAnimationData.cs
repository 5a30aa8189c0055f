using UnityEngine;

/// <summary>
/// The frames of an animation: a texture holding them side by side, as square images.
/// </summary>
[System.Serializable]
public class CustomTextureAnimationData
{
	public Texture texture;
}

using UnityEngine;

/// <summary>
/// Shows its data's texture one frame at a time, imagesPerSecond frames a second, looping.
/// </summary>
public class CustomTextureAnimation : CustomTexture
{
	public CustomTextureAnimationData data;
	public int imagesPerSecond;

	float time;
	int frame = -1;

	/// <summary>
	/// Scripts beside it, such as the recolorer, get the data with "RecolorTexture" before it is
	/// shown.
	/// </summary>
	public void Start()
	{
		SendMessage("RecolorTexture", data, SendMessageOptions.DontRequireReceiver);
		texture = data.texture;
		refresh();
		ShowFrame(0);
	}

	public new void Update()
	{
		time += Time.deltaTime;
		ShowFrame(Mathf.FloorToInt(time * imagesPerSecond) % GetFrameCount());
	}

	int GetFrameCount()
	{
		return Mathf.Max(1, texture.width / texture.height);
	}

	void ShowFrame(int frame)
	{
		if (frame == this.frame)
		{
			return;
		}
		this.frame = frame;
		Vector2[] uv = mesh.uv;
		Vector2[] frameUV = new Vector2[uv.Length];
		for (int i = 0; i < uv.Length; i++)
		{
			frameUV[i] = new Vector2((frame + uv[i].x) / GetFrameCount(), uv[i].y);
		}
		setUV(frameUV);
	}
}

/*
 * Pushes the color field onto the sibling CustomTexture whenever it changes, and Reset restores
 * the color captured in Start.
 */
using UnityEngine;

	/**
 * Change the color of a custom texture object. 
 */
	[RequireComponent(typeof(CustomTexture))]
	public class CustomTextureColorizer : BaseMonoBehaviour {
		public Color color;

		private CustomTexture customTexture;
		private Color currentColor = Color.white;
		private Color startColor = Color.white;

		public void Start() {
			customTexture = GetComponent<CustomTexture>();

			startColor = color;
			Update();
		}

		public void Update() {
			// currentColor starts white, so a white color is not sent until it first changes.
			if (color != currentColor) {
				customTexture.setColor(color, "_Color");
				currentColor = color;
			}
		}

		public void Reset() {
			color = startColor;
		}
	}

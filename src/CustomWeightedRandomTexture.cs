/*
 * Gives the sibling CustomTexture one of several textures, chosen at random with probability
 * proportional to each entry's weight, on Awake and on request. Each pick goes through
 * getRandomPick, which sums the weights into totalWeight on first use.
 */
using System;
using UnityEngine;

	/**
 * Pick a weighted random texture for a custom texture object. 
 */
	public class CustomWeightedRandomTexture : BaseMonoBehaviour {
		public WeightedTexture[] textures;

		private int currentTextureIndex = 0;
		private CustomTexture customTexture;
		private float totalWeight = 0;

		[Serializable]
		public class WeightedTexture {
			public Texture texture;
			public float weight;
		}

		public void Awake() {
			customTexture = GetComponent<CustomTexture>();
			setTexture(getRandomPick());
		}

		private int getRandomPick() {
			// The sum is kept once it is positive; all-zero weights are summed again on every
			// pick.
			if (totalWeight < Mathf.Epsilon) {
				foreach(WeightedTexture t in textures) {
					totalWeight += t.weight;
				}
			}

			float r = RandomUtility.Range(0f, totalWeight);
			// Weights are subtracted until r is spent: weights 1 and 3 with r=2.5 leave 1.5, then
			// -1.5, giving index 1.
			int index = 0;
			while((r -= textures[index].weight) > 0) index++;
			return index;
		}

		public void setTexture(int idx) {
			if(customTexture == null) {
				customTexture = GetComponent<CustomTexture>();
			}
			currentTextureIndex = idx;
			customTexture.texture = textures[idx].texture;
			customTexture.refresh();
		}

		public int getCurrentTextureIndex() {
			return currentTextureIndex;
		}

		public void setRandomOtherTexture() {
			int randomIndex = getRandomPick();
			// When no other texture has weight the loop exits at once and the same index is set again.
			while(randomIndex == currentTextureIndex && totalWeight - textures[currentTextureIndex].weight > 0) {
				randomIndex = getRandomPick();
			}
			setTexture(randomIndex);
		}

		public void setRandomTexture() {
			setTexture(getRandomPick());
		}
	}

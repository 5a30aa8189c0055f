/*
 * Checks the shared helpers one at a time in the "empty" scene, building objects through Scenes
 * and advancing by whole frames. Components are checked on activation and on later frames. The
 * cache, timer and curve are called directly with small worked values, and the relays are checked
 * by what their parent hears.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// Textures, pooling and the small helpers the scripts share.
public class HelperTests : Play
{
	[Fact]
	public void CustomTextureTintsItsOwnMaterialAndTheColorizerAppliesItsColour()
	{
		Load("empty");
		CustomTexture art = Scenes.Art(null, "art");
		CustomTextureColorizer colorizer = art.gameObject.AddComponent<CustomTextureColorizer>();
		colorizer.color = Color.green;
		art.gameObject.SetActive(true);
		// Activation alone leaves the art white; the colorizer's colour shows only after a frame.
		Assert.Equal(Color.white, art.getColor());
		Frames(1);
		Assert.Equal(Color.green, art.getColor());
		Assert.Equal(Color.green, art.GetComponent<Renderer>().material.GetColor("_Color"));
		// The cached material for the same shader and texture stays white, so the tint goes on the
		// art's own material.
		Assert.Equal(Color.white, MaterialManager.createCachedMaterial(Shader.Find("Transparent/Double Sided"), art.texture).GetColor("_Color"));
		colorizer.color = Color.cyan;
		Frames(1);
		Assert.Equal(Color.cyan, art.getColor());
		// Reset brings back green, the first colour applied, not cyan.
		colorizer.Reset();
		Frames(1);
		Assert.Equal(Color.green, art.getColor());
	}

	[Fact]
	public async Task WeightedRandomTexturePicksByWeight()
	{
		Load("empty");
		CustomTexture art = Scenes.Art(null, "art");
		CustomWeightedRandomTexture random = art.gameObject.AddComponent<CustomWeightedRandomTexture>();
		// Weights 1, 3 and 0 give index 0 a quarter of 400 picks, near 100, which lies within 60
		// to 140; weight 0 is never picked.
		random.textures = Weighted(1f, 3f, 0f);
		art.gameObject.SetActive(true);
		Assert.Same(random.textures[random.getCurrentTextureIndex()].texture, art.texture);
		int[] picks = new int[3];
		for (int i = 0; i < 400; i++)
		{
			random.setRandomTexture();
			picks[random.getCurrentTextureIndex()]++;
		}
		Assert.InRange(picks[0], 60, 140);
		Assert.Equal(0, picks[2]);

		// When only the current texture has weight, another pick keeps it instead of looping.
		CustomTexture only = Scenes.Art(null, "only");
		CustomWeightedRandomTexture kept = only.gameObject.AddComponent<CustomWeightedRandomTexture>();
		kept.textures = Weighted(0f, 2f);
		only.gameObject.SetActive(true);
		// Racing the pick against a two-second delay turns a pick that never returns into a
		// failure instead of a hang.
		Task pick = Task.Run(kept.setRandomOtherTexture);
		Assert.Same(pick, await Task.WhenAny(pick, Task.Delay(2000)));
		Assert.Equal(1, kept.getCurrentTextureIndex());
	}

	static CustomWeightedRandomTexture.WeightedTexture[] Weighted(params float[] weights)
	{
		return weights.Select(w => new CustomWeightedRandomTexture.WeightedTexture { texture = new Texture2D(1, 1), weight = w }).ToArray();
	}

	[Fact]
	public void AnimationRecolorsItsFramesAdvancesThemAndIsDestroyedWhenFinished()
	{
		Load("empty");
		// This red is slightly off the recolouring's 255, 0, 0, yet pixel 0 must turn blue, so
		// near matches count.
		Color32 red = new Color32(250, 10, 0, 255), white = new Color32(255, 255, 255, 255), blue = new Color32(0, 0, 255, 255);
		Color32 faint = new Color32(0, 255, 0, 128);
		Texture2D strip = new Texture2D(8, 4);
		// Of the 32 pixels, even indices are red, odd ones white, and index 31 is faint green.
		strip.SetPixels32(Enumerable.Range(0, 32).Select(i => i == 31 ? faint : i % 2 == 0 ? red : white).ToArray());
		Transform explosion = Object.Instantiate(GamePrefab.explosionPrefab);
		CustomTextureAnimation animation = explosion.GetComponent<CustomTextureAnimation>();
		animation.data.texture = strip;
		animation.imagesPerSecond = 10;
		explosion.gameObject.AddComponent<CustomAnimationManagerRecolorer>().recolorings = new List<RecolorData>
		{
			new RecolorData { originalColor = new Color32(255, 0, 0, 255), validColors = new List<Color32> { blue } },
			new RecolorData { originalColor = faint, validColors = new List<Color32> { blue } },
		};
		Frames(1);
		Color32[] pixels = ((Texture2D)animation.texture).GetPixels32();
		Assert.Equal(blue, pixels[0]);
		Assert.Equal(white, pixels[1]);
		// A half-transparent colour keeps its alpha.
		Assert.Equal(new Color32(0, 0, 255, 128), pixels[31]);
		// The source strip keeps its red, so the recolouring goes to another texture.
		Assert.Equal(red, strip.GetPixels32()[0]);
		// A u of .5 shows the first half of the strip. At 10 images per second each image lasts 6
		// frames of 1/60 s, so 6 frames on the second half shows and 6 more end the animation.
		Assert.Equal(.5f, animation.getRenderMesh().uv[1].x);
		Frames(6);
		Assert.Equal(1f, animation.getRenderMesh().uv[1].x);
		Frames(6);
		Assert.True(animation == null);
	}

	[Fact]
	public void ObjectCacheReusesReleasedObjects()
	{
		Load("empty");
		AutoObjectCache cache = Scenes.Make<AutoObjectCache>("Cache", null);
		cache.prefab = Prefab<AutoCachedObject>("Pooled");
		AutoCachedObject first = cache.getObject();
		cache.release(first);
		Assert.False(first.gameObject.activeSelf);
		// The next get returns the released object, active again; with nothing released, the
		// following get makes a new one.
		Assert.Same(first, cache.getObject());
		Assert.True(first.gameObject.activeSelf);
		Assert.NotSame(first, cache.getObject());
		Assert.Null(cache.getObject<Entity>());
	}

	[Fact]
	public void CountdownTimerFinishesOnceOrRepeatsKeepingTheOvershoot()
	{
		CountdownTimer timer = new CountdownTimer(1f);
		Assert.False(timer.Update(2f));
		timer.StartOnce();
		Assert.False(timer.Update(.6f));
		// .6 plus .6 passes the 1 s duration, so it fires once and then stays finished.
		Assert.True(timer.Update(.6f));
		Assert.False(timer.Update(1f));
		timer.StartRepeat();
		Assert.True(timer.Update(1.1f));
		// Repeating keeps the .1 overshoot of 1.1, leaving 1 less .1, that is .9, which an update
		// of 1 passes.
		Assert.Equal(.9f, timer.GetTimeLeft(), 4);
		Assert.True(timer.Update(1f));
	}

	[Fact]
	public void BezierCurveRunsFromItsFirstToItsLastPoint()
	{
		Vector3 p1 = Vector3.zero, c1 = new Vector3(1f, 2f), c2 = new Vector3(3f, 2f), p2 = new Vector3(4f, 0f);
		CubicBezierCurve curve = new CubicBezierCurve(p1, c1, c2, p2);
		Assert.Equal(p1, curve.get(0f));
		Assert.Equal(p2, curve.get(1f));
		// At t .5 the four points weigh 1/8, 3/8, 3/8 and 1/8.
		Assert.Equal((p1 + 3f * c1 + 3f * c2 + p2) / 8f, curve.get(.5f));
	}

	class Recorder : MonoBehaviour
	{
		public List<string> heard = new List<string>();
		void OnCollisionEnter2D(Collision2D collision) { heard.Add("enter"); }
		void OnCollisionExit2D(Collision2D collision) { heard.Add("exit"); }
		void Hit(object contact) { heard.Add("hit by " + contact.GetType().Name); }
	}

	[Fact]
	public void CollidersRelayTheirContactsToTheParent()
	{
		Load("empty");
		Recorder parent = Scenes.Make<Recorder>("Parent", null);
		ColliderToParent relay = Scenes.Make<ColliderToParent>("Relay", parent.transform);
		relay.parent = parent.transform;
		relay.gameObject.AddComponent<BoxCollider2D>();
		ColliderToParentFunction function = Scenes.Make<ColliderToParentFunction>("Function", parent.transform);
		function.parent = parent.transform;
		function.functionName = "Hit";
		function.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		parent.gameObject.SetActive(true);
		Rigidbody2D ball = Scenes.Make<Rigidbody2D>("Ball", null);
		ball.gameObject.AddComponent<BoxCollider2D>();
		ball.gameObject.SetActive(true);
		Frames(1);
		// Sorting makes the check independent of which collider reports first; the trigger relay
		// passes the touching collider to Hit.
		Assert.Equal(new[] { "enter", "hit by BoxCollider2D" }, parent.heard.OrderBy(h => h));
		ball.transform.position = new Vector3(5f, 0f);
		Frames(1);
		// Five units away both contacts end: the plain relay adds exit and the function relay
		// calls Hit again.
		Assert.Equal(new[] { "enter", "exit", "hit by BoxCollider2D", "hit by BoxCollider2D" }, parent.heard.OrderBy(h => h));
	}
}

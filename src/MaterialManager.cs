/*
 * Hands out materials that show a given texture. The cached forms build a material from a source
 * material or shader on the first request, then return that same material for every later request
 * with the same source and texture. createMaterial gives an uncached copy, and destroyMaterial
 * destroys one. A cached material is shared, so changing it changes it for every user.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes materials for textures: one cached material per source and texture, or a private copy.
/// </summary>
public static class MaterialManager
{
	static Dictionary<KeyValuePair<Object, Texture>, Material> cache = new Dictionary<KeyValuePair<Object, Texture>, Material>();

	public static Material createCachedMaterial(Material material, Texture texture)
	{
		return getCachedMaterial(material, texture, () => new Material(material));
	}

	public static Material createCachedMaterial(Shader shader, Texture texture)
	{
		return getCachedMaterial(shader, texture, () => new Material(shader));
	}

	static Material getCachedMaterial(Object source, Texture texture, System.Func<Material> create)
	{
		KeyValuePair<Object, Texture> key = new KeyValuePair<Object, Texture>(source, texture);
		Material material;
		// Unity objects compare equal to null once destroyed, so a cached material destroyed since
		// is made anew and replaces the old entry.
		if (!cache.TryGetValue(key, out material) || material == null)
		{
			material = create();
			material.mainTexture = texture;
			cache[key] = material;
		}
		return material;
	}

	public static Material createMaterial(Material material)
	{
		return new Material(material);
	}

	public static void destroyMaterial(Material material)
	{
		Object.Destroy(material);
	}
}

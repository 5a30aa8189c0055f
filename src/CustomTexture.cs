using UnityEngine;
using System.Collections.Generic;

	/// <summary>
	/// In play mode this adds a MeshFilter and MeshRenderer; in edit mode it draws a preview each
	/// frame with Graphics.DrawMesh instead.
	/// </summary>
	[ExecuteInEditMode]
	public class CustomTexture : BaseMonoBehaviour {
		public Texture texture;
		public Mesh mesh;
		public Material material;

		static Dictionary<string, Material> materials = new Dictionary<string, Material>();
		private Vector2 bottomLeftUV = Vector2.zero;
		private Vector2 topRightUV = Vector2.one;
		private Material _material;
		private Material customizedMaterial;
		private Mesh renderMesh;
		private bool cached = false;
		private MeshFilter meshFilter;
		private bool bounded = false;
		protected bool playing;
		private Texture prevTexture = null;
		private bool debug = false;

		public static int nCustomTextures = 0;		// number of textures
		public static bool debugEncoding = false;

		private int getTextureId() {
			if(texture == null) {
				return 0;
			} else {
				return texture.GetInstanceID();
			}
		}

		public void OnEnable() {
			// check if we are playing but don't create a new component because we are temporarily deactivated
			playing = Application.isPlaying;
			if(debug) {
				Debug.Log("Enabling CustomTexture for " + gameObject.name + ", set playing to " + playing + "...");
			}
			refresh();
			nCustomTextures++;
		}

		public void OnDisable() {
			nCustomTextures--;
		}

		public void OnDestroy() {
			if(renderMesh != null) {
				DestroyImmediate(renderMesh);
			}
			if(customizedMaterial != null) {
				MaterialManager.destroyMaterial(customizedMaterial);
			}
		}

		public void OnValidate() {
			refresh();
		}

		public virtual void refresh() {
			if(debug) {
				Debug.Log("Refresh CustomTexture for " + gameObject.name + ", set playing to " + playing + "...");
			}
			createMaterial();
		}

		public string getTextureName() {
			return getTextureName(texture);
		}

		private string getTextureName(Texture texture) {
			// The name is the instance id as text, which Unity keeps unique only within a session.
			return string.Empty + texture.GetInstanceID();
		}

		/// <summary>
		/// Creates the material.
		/// </summary>
		private void createMaterial() {
			// a material needs to be bound to a non-empty texture/mesh
			createComponents();
			// Without a texture the renderer is hidden in play mode; in edit mode Update also
			// skips drawing.
			if(getTexture() == null) {					
				if(playing) {
					GetComponent<Renderer>().enabled = false;
				}
				return;
			}

			cached = Application.isPlaying;

			if(debug) {
				Debug.Log("Refreshing material for " + gameObject.name + " with texture " + getTexture().name);
			}

			// check if a new material needs to be set (if not already)
			if(_material == null || _material.mainTexture != getTexture()) {
				// create a new and secondary material since otherwise we'll be modifying the data bindings of the original material
				if(material != null) {
					_material = MaterialManager.createCachedMaterial(material, getTexture());
				} else {
					// use the default shader
					_material = MaterialManager.createCachedMaterial(Shader.Find("Transparent/Double Sided"), getTexture() );
				}
			}

			// at this moment we should display the texture and disable the sprite
			if(playing) {
				if(debug) {
					Debug.Log("Create renderer for " + gameObject.name);
				}
				meshFilter.mesh = getRenderMesh();
				// Assigning Renderer.material gives this renderer its own material instance.
				GetComponent<Renderer>().material = _material;
				GetComponent<Renderer>().enabled = true;
			} else {
				if(debug) {
					Debug.Log("We are not playing for " + gameObject.name + " (" + Application.isPlaying + "), so do nothing...");
				}

				// just a preview in a scene view
				meshFilter = GetComponent<MeshFilter>();
				if(meshFilter != null) {
				}
			}

		}

		// check whether all components have been created
		private void createComponents() {
			// In edit mode no components are added, so meshFilter is not set here and Update draws
			// the preview instead.
			if(!playing) {
				return;
			}
			meshFilter = gameObject.AddMissingComponent<MeshFilter>();
			
			gameObject.AddMissingComponent<MeshRenderer>();
			GetComponent<Renderer>().enabled = true;
		}

		public void setMaterial(Material material) {
			_material = material;
			if(debug) {
				Debug.Log("Set material to " + _material);
			}
			if(debug) {
				Debug.Log("Material InstanceId is " + _material.GetInstanceID());
			}
			// The current texture overrides the supplied material's own main texture.
			_material.mainTexture = getTexture();
			GetComponent<Renderer>().material = _material;
			if(debug) {
				Debug.Log("Assigned material instanceId is " + GetComponent<Renderer>().sharedMaterial.GetInstanceID());
			}
		}

		public Material getMaterial() {
			return _material;
		}

		public void Update() {
			if(playing) {
				return;
			}

			// skip creating a preview in edit mode when no texture is created
			if(getTexture() == null) {
				return;
			}

			// check if we need to render by hand
			Matrix4x4 matrix = transform.localToWorldMatrix;
			// getMaterial may return the tinted material, so the preview shows the colour.
			Graphics.DrawMesh(getRenderMesh(), matrix, getMaterial(), gameObject.layer);
		}

		public virtual void setUV(Vector2[] uv) {
			generateRenderMesh();
			renderMesh.uv = uv;
		}

		public virtual void setUV2(Vector2[] uv2) {
			generateRenderMesh();
			renderMesh.uv2 = uv2;
		}

		public void setVertices(Vector3[] vertices) {
			generateRenderMesh();
			renderMesh.vertices = vertices;
		}

		public void setNormals(Vector3[] normals) {
			generateRenderMesh();
			renderMesh.normals = normals;
		}

		public void setTriangles(int[] triangles) {
			generateRenderMesh();
			renderMesh.triangles = triangles;			
		}

		public void setColor(Color color, string colorName = "_Color") {
			createMaterial();
			if(_material == null) {
				return;
			}

			// The tinted copy is made once and then reused, so later colours change it in place
			// and the cached material stays untinted.
			if(customizedMaterial == null) {
				customizedMaterial = MaterialManager.createMaterial(_material);
			}
			customizedMaterial.SetColor(colorName, color);
			if(debug) {
				Debug.Log("Created custom material " + customizedMaterial + " with color " + color + "...");
			}
			setMaterial(customizedMaterial);
		}

		public Color getColor(string colorName = "_Color") {
			// White means no tint has been applied yet.
			if(customizedMaterial == null) {
				return Color.white;
			}
			return customizedMaterial.GetColor(colorName);
		}

		// generate a local mesh to apply changes (only create it once, and only when actually changing the mesh)
		protected void generateRenderMesh() {
			// The source mesh is copied once so vertex and UV edits never touch the shared asset;
			// mesh must be set before the first setter call.
			if(renderMesh == null) {
				// overrule components (since this only happens on changing the mesh, hence discarding all dependencies can be done here as the components are not fully required atm
				createComponents();

				renderMesh = new Mesh();

				// copy the original data
				renderMesh.vertices = mesh.vertices;
				renderMesh.triangles = mesh.triangles;
				renderMesh.normals = mesh.normals;
				renderMesh.uv = mesh.uv;

				if(playing) {
					// In play mode the filter switches to the editable copy at once, so later
					// setter changes show up.
					meshFilter.mesh = renderMesh;
				}
			}
		}

		public Mesh getRenderMesh() {
			// Until a setter runs, the original mesh is used as is.
			return renderMesh != null ? renderMesh : mesh;
		}

		public void setDebug() {
			debug = true;
		}

		public void OnDrawGizmos() {
			// A fully transparent cube gives the object a clickable area in the scene view without
			// drawing anything visible.
			Gizmos.color = new Color(0,0,0,0);
			Gizmos.DrawCube(transform.position + new Vector3(0, 0, 0.05f), new Vector3(transform.localScale.x, transform.localScale.y, 0));

			if(!debug) {
				return;
			}

			// given a mesh
			Mesh mesh = getRenderMesh();

			Vector3[] vertices = mesh.vertices;
			Vector3[] normals = mesh.normals;

			Gizmos.color = Color.green;

			// This expects one normal per vertex in the mesh.
			for(int i=0;i<vertices.Length;i++) {
				Vector3 vertex = transform.TransformPoint(vertices[i]);
				Vector3 normal = transform.TransformDirection(normals[i]);
				
				Gizmos.DrawLine(vertex, vertex + normal * 0.5f);
			}

		}

		public virtual Vector2 getSize() {
			if(texture == null) {
				return Vector2.zero;
			}
			return new Vector2(texture.width, texture.height);
		}

		public virtual Texture getTexture() {
			return texture;
		}
	}

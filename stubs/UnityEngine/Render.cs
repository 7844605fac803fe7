// Stand-in for Unity's rendering parts. Nothing is drawn: renderers, materials, textures, lightmaps and
// cameras hold their values; a renderer's bounds come from the box the host gives it; a camera does the
// screen and ray geometry of a perspective view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader carrying the asked name for any name at all in this stub, where
		/// Unity's Shader.Find gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A texture of pixels; a blank one is 2x2 white.</summary>
	public class Texture2D : Texture
	{
		Color[] mPixels;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; mPixels = new Color[width * height]; for (int i = 0; i < mPixels.Length; i++) mPixels[i] = Color.white; }
		public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return mPixels[y * width + x]; }
		/// <summary>
		/// Does nothing in this stub; in Unity, Apply uploads the texture's changed pixels to the
		/// graphics card.
		/// </summary>
		public void Apply() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();
		public Material() { shader = Shader.Find("Diffuse"); color = Color.white; }
		public Material(Shader shader) : this() { this.shader = shader; }
		public Material(Material source) : this() { CopyPropertiesFromMaterial(source); name = source.name; }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.mProperties) mProperties[kv.Key] = kv.Value; shader = m.shader; }
		public void SetColor(string n, Color c) { mProperties[n] = c; }
		public Color GetColor(string n) { object v; return mProperties.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
		public void SetTexture(string n, Texture t) { mProperties[n] = t; }
		public Texture GetTexture(string n) { object v; return mProperties.TryGetValue(n, out v) ? v as Texture : null; }
		public void SetFloat(string n, float f) { mProperties[n] = f; }
		public float GetFloat(string n) { object v; return mProperties.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
		internal override Object CloneObject() { var m = new Material(this); return m; }
	}

	public class Renderer : Component
	{
		bool mEnabled = true;
		Material[] mShared = { new Material() };
		bool mInstanced;
		/// <summary>The box of the mesh in the object's own space; the host sets it where code reads the bounds.</summary>
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public Material sharedMaterial { get { return mShared.Length > 0 ? mShared[0] : null; } set { mShared = new[] { value }; mInstanced = false; } }
		/// <summary>The object's own copies of its materials, made the first time they are asked for.</summary>
		public Material material { get { Instance(); return mShared.Length > 0 ? mShared[0] : null; } set { mShared = new[] { value }; mInstanced = true; } }
		public Material[] materials { get { Instance(); return mShared; } set { mShared = value; mInstanced = true; } }
		void Instance()
		{
			if (mInstanced) return;
			mInstanced = true;
			mShared = Array.ConvertAll(mShared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
		}
		internal override void OnCloned() { mInstanced = false; }
		/// <summary>
		/// Moves the local box's centre through the transform and scales its size by the absolute
		/// world scale, but ignores rotation, so a turned object keeps an unturned box here, unlike
		/// Unity, which gives the world-axis box around the rotated mesh.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c = transform.TransformPoint(localBounds.center);
				Vector3 s = transform.lossyScale;
				return new Bounds(c, Vector3.Scale(localBounds.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		Color mColor = Color.white;
		public Color color { get { return mColor; } set { mColor = value; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] mPositions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
	}
	public class TrailRenderer : Renderer { public float time { get; set; } }


	public class LightmapData { public Texture2D lightmapFar { get; set; } public Texture2D lightmapNear { get; set; } }
	public class LightProbes : Object { }
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightProbes lightProbes;
	}
	public static class RenderSettings
	{
		public static Material skybox;
	}


	/// <summary>A perspective (or orthographic) view: screen points to rays and world points to screen points.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		/// <summary>The part of the screen the camera draws to, in 0..1 of the screen.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelHeight <= 0 ? 1f : pixelWidth / pixelHeight; } }
		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		Vector2 ToViewport(Vector3 screen) { Rect p = pixelRect; return new Vector2((screen.x - p.x) / p.width * 2f - 1f, (screen.y - p.y) / p.height * 2f - 1f); }

		/// <summary>
		/// In this stub the perspective ray starts at the camera's position, while Unity starts it
		/// on the near clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 v = ToViewport(position);
			if (orthographic)
				return new Ray(transform.TransformPoint(new Vector3(v.x * orthographicSize * aspect, v.y * orthographicSize, 0f)), transform.forward);
			Vector3 dir = new Vector3(v.x * TanHalf * aspect, v.y * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 v = ToViewport(position);
			if (orthographic) return transform.TransformPoint(new Vector3(v.x * orthographicSize * aspect, v.y * orthographicSize, position.z));
			return transform.position + transform.rotation * new Vector3(v.x * TanHalf * aspect * position.z, v.y * TanHalf * position.z, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect p = pixelRect;
			float x, y;
			if (orthographic) { x = local.x / (orthographicSize * aspect); y = local.y / orthographicSize; }
			else
			{
				float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
				x = local.x / (z * TanHalf * aspect); y = local.y / (z * TanHalf);
			}
			return new Vector3(p.x + (x + 1f) * 0.5f * p.width, p.y + (y + 1f) * 0.5f * p.height, local.z);
		}
	}
}

// Stand-in for the Unity engine's scripting API (not the engine): renderers, materials and other assets, text, cameras, rays and box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Shader : Object { }
	public class Sprite : Object { }
	public class Font : Object { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Vector2 mainTextureOffset { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public void SetColor(string name, Color value) => colors[name] = value;
		// A colour never set reads as white, the default of the usual shaders' colour properties.
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
		public void SetTexture(string name, Texture value) => textures[name] = value;

		internal override Object CloneAsset()
		{
			var m = (Material)base.CloneAsset();
			m.colors = new Dictionary<string, Color>(colors);
			m.textures = new Dictionary<string, Texture>(textures);
			return m;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool own;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		// Like Unity's: the first read gives this renderer its own copy of the material.
		public Material material
		{
			get
			{
				if (!own && shared != null)
				{
					shared = Instantiate(shared);
					own = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				own = false;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class Projector : Behaviour { }

	public class Camera : Behaviour
	{
		const float near = 0.3f;

		public float fieldOfView { get; set; } = 60;

		// The first active, enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (var c in PlayerLoop.components)
					if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}

		// From the near plane through the screen point (pixels, bottom-left origin).
		public Ray ScreenPointToRay(Vector3 p)
		{
			var tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			var local = new Vector3((2 * p.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position + transform.rotation * (local * near), transform.rotation * local);
		}
	}

	public struct Ray
	{
		Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			dir = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get => dir; set => dir = value.normalized; }
	}

	public struct RaycastHit { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, float maxDistance)
		{
			foreach (var c in PlayerLoop.components)
				if (c is BoxCollider box && !box.destroyed && box.enabled && box.gameObject.activeInHierarchy && box.Hit(ray, maxDistance)) return true;
			return false;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		// Slab test in the box's local space. The map is affine, so the ray parameter stays the world distance.
		// As in PhysX, a ray starting inside the box does not hit it.
		internal bool Hit(Ray ray, float maxDistance)
		{
			var o = transform.InverseTransformPoint(ray.origin);
			var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (var i = 0; i < 3; i++)
			{
				float oi = At(o, i), di = At(d, i), lo = At(center, i) - At(size, i) / 2, hi = At(center, i) + At(size, i) / 2;
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter <= exit && enter >= 0 && enter <= maxDistance;
		}
	}
}

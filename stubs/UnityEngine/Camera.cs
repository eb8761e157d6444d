// Part of the stand-in for the Unity engine: Camera projections, Screen, renderers and art placeholders
// (nothing is drawn; these keep state and do the math).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Gives Camera, Screen, Renderer and Material only their state and projection math, and draws
	/// nothing. Viewport, screen and world conversions go through the camera's transform and rect,
	/// measured against a fixed screen size.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1 }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 in this stub, unlike Unity, which reports the real display or window
		/// size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public sealed class Camera : Behaviour
	{
		float mAspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.cameras)
					if (!c.destroyed && c.enabledFlag && c.go.activeCached && c.go.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float aspect
		{
			get
			{
				if (mAspect > 0f) return mAspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { mAspect = value; }
		}

		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

		float HalfHeightAt(float z)
		{
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		}

		/// <summary>(0,0) bottom-left to (1,1) top-right of the camera's rect; z = distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			float h = HalfHeightAt(c.z);
			if (Math.Abs(h) < 1e-12f) h = 1e-12f;
			return new Vector3(0.5f + c.x / (2f * h * aspect), 0.5f + c.y / (2f * h), c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z);
			Vector3 c = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return FromCamera(c);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		/// <summary>A ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 onNear = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(onNear, transform.forward);
			return new Ray(onNear, onNear - transform.position);
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			base.CopyFrom(source, map);
			Camera s = (Camera)source;
			mAspect = s.mAspect;
			fieldOfView = s.fieldOfView;
			nearClipPlane = s.nearClipPlane;
			farClipPlane = s.farClipPlane;
			orthographic = s.orthographic;
			orthographicSize = s.orthographicSize;
			rect = s.rect;
			depth = s.depth;
			cullingMask = s.cullingMask;
			backgroundColor = s.backgroundColor;
			clearFlags = s.clearFlags;
		}
	}

	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get; set; }

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			Renderer s = (Renderer)source;
			mEnabled = s.mEnabled;
			castShadows = s.castShadows;
			receiveShadows = s.receiveShadows;
			sortingOrder = s.sortingOrder;
			sharedMaterial = s.sharedMaterial;
			mMaterial = s.mMaterial;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		internal Material() { }
	}
}

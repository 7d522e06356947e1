// Stand-in for Unity (UnityEngine): Camera, its projection between screen, viewport and world points, and the view frustum test.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public TransparencySortMode transparencySortMode { get; set; }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		/// <summary>
		/// The aspect ratio here always follows the whole screen and cannot be set, while Unity's
		/// Camera.aspect is public and settable.
		/// </summary>
		float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		// Half the height of the view at a distance in front of the camera.
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
		}

		/// <summary>
		/// This maps pixels across the whole screen. Unity maps across the camera's pixel rect, so
		/// the two agree only when the camera fills the screen.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx = Screen.width == 0 ? 0.5f : position.x / Screen.width;
			float vy = Screen.height == 0 ? 0.5f : position.y / Screen.height;
			float hh = HalfHeight(position.z);
			Transform t = transform;
			return t.position + t.right * ((vx * 2f - 1f) * hh * aspect) + t.up * ((vy * 2f - 1f) * hh) + t.forward * position.z;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float x = Vector3.Dot(d, t.right);
			float y = Vector3.Dot(d, t.up);
			float z = Vector3.Dot(d, t.forward);
			float hh = HalfHeight(z);
			if (hh == 0f)
				return new Vector3(0.5f, 0.5f, z);
			return new Vector3(x / (hh * aspect) * 0.5f + 0.5f, y / hh * 0.5f + 0.5f, z);
		}

		// The six planes (left, right, bottom, top, near, far) bounding the view, their normals pointing inwards.
		internal Plane[] FrustumPlanes()
		{
			Transform t = transform;
			Vector3 p = t.position, r = t.right, u = t.up, f = t.forward;
			List<Plane> planes = new List<Plane>();
			if (orthographic)
			{
				float hh = orthographicSize, hw = orthographicSize * aspect;
				planes.Add(new Plane(r, p - r * hw));
				planes.Add(new Plane(-r, p + r * hw));
				planes.Add(new Plane(u, p - u * hh));
				planes.Add(new Plane(-u, p + u * hh));
			}
			else
			{
				float th = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f), tw = th * aspect;
				planes.Add(new Plane(r + f * tw, p));
				planes.Add(new Plane(-r + f * tw, p));
				planes.Add(new Plane(u + f * th, p));
				planes.Add(new Plane(-u + f * th, p));
			}
			planes.Add(new Plane(f, p + f * nearClipPlane));
			planes.Add(new Plane(-f, p + f * farClipPlane));
			return planes.ToArray();
		}
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera) { return camera.FrustumPlanes(); }

		// False when the box lies wholly on the outer side of some plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (Vector3.Dot(n, c) + reach + pl.distance < 0f)
					return false;
			}
			return true;
		}
	}
}

namespace UnityEngine.Rendering
{
	public static class GraphicsSettings
	{
		public static TransparencySortMode transparencySortMode { get; set; }
	}
}

// Stand-in for Unity (UnityEngine): RectTransformUtility, turning a screen point into a point in a RectTransform's own plane.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// Casts the ray through the screen point (straight into the screen when there is no camera) onto the rectangle's plane.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 origin, direction;
			if (cam == null)
			{
				origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
				direction = Vector3.forward;
			}
			else
			{
				origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.nearClipPlane));
				direction = cam.orthographic ? cam.transform.forward : (origin - cam.transform.position).normalized;
			}
			Vector3 normal = rect.rotation * Vector3.back;
			float facing = Vector3.Dot(direction, normal);
			if (Mathf.Abs(facing) < 1E-06f)
				return false;
			float t = Vector3.Dot(rect.position - origin, normal) / facing;
			localPoint = rect.InverseTransformPoint(origin + direction * t);
			return true;
		}
	}
}

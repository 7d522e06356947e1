// Stand-in for Unity (UnityEngine.UI): the child parts (content, label, placeholder) that a UI prefab gives its components, made blank when none was set.
namespace UnityEngine.UI
{
	internal static class UIParts
	{
		internal static T Child<T>(Component owner, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.AddComponent<RectTransform>();
			go.transform.SetParent(owner.transform, false);
			return go.AddComponent<T>();
		}
	}
}

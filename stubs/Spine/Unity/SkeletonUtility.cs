// Stand-in for the Spine runtime (spine-unity): the bone hierarchy of a skeleton as GameObjects.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonUtility : MonoBehaviour
	{
		public Transform boneRoot;

		/// <summary>The object under which the bone objects hang (made when missing).</summary>
		public Transform GetBoneRoot()
		{
			if (boneRoot == null)
			{
				GameObject root = new GameObject("SkeletonUtility-Root");
				root.transform.SetParent(transform, false);
				boneRoot = root.transform;
			}
			return boneRoot;
		}
	}

	/// <summary>A bone's object under the SkeletonUtility root.</summary>
	public class SkeletonUtilityBone : MonoBehaviour
	{
	}
}

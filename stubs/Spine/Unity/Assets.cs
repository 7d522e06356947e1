// Stand-in for the Spine runtime (spine-unity): the skeleton data and atlas assets (the art data itself is not there).
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		private SkeletonData skeletonData;

		/// <summary>The asset's skeleton data, made once and kept until Clear.</summary>
		public SkeletonData GetSkeletonData(bool ignoreErrors)
		{
			if (skeletonData == null)
			{
				skeletonData = new SkeletonData();
			}
			return skeletonData;
		}

		public void Clear()
		{
			skeletonData = null;
		}
	}

	public class AtlasAsset : ScriptableObject
	{
		private Atlas atlas;

		public Atlas GetAtlas()
		{
			if (atlas == null)
			{
				atlas = new Atlas();
			}
			return atlas;
		}
	}
}

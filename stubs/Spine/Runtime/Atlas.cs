// Stand-in for the Spine runtime: a texture atlas as its named regions (no image data).
using System.Collections.Generic;

namespace Spine
{
	public class Atlas
	{
		private readonly List<AtlasRegion> regions = new List<AtlasRegion>();

		public List<AtlasRegion> Regions
		{
			get { return regions; }
		}

		/// <summary>The named region, or null.</summary>
		public AtlasRegion FindRegion(string name)
		{
			foreach (AtlasRegion region in regions)
			{
				if (region.name == name)
				{
					return region;
				}
			}
			return null;
		}
	}

	public class AtlasRegion
	{
		public string name;
		public float u, v, u2, v2;
		public float offsetX, offsetY;
		public int width, height, originalWidth, originalHeight;
		public bool rotate;
	}
}

/*
 * Re-skins a Spine skeleton by pointing existing mesh attachments at other atlas regions.
 * ChangeEquipment walks three parallel arrays and calls MeshChanger once per index. MeshChanger
 * finds the attachment in the Armor1 skin and copies the new region's texture data in through
 * SetRegion. Any failed lookup just skips that entry.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections;
using System.Collections.Generic;

public class MeshPartsChanger  {
 SkeletonAnimation skeletonAnimation;
	int counter;

	[HeaderAttribute("Parent/Master Mesh")]
	string skinOfParent = "Armor1";

	public void MeshChanger(SkeletonAnimation skeletonAnimation, string slotName, string parentAttachment, AtlasAsset atlasAsset, string regionName){
		if(skeletonAnimation.skeleton == null) {
			return;
		}
			// Null here covers several cases: a missing slot or attachment, an attachment that is
			// not a mesh, or an exception caught in FindAttachment.
			var parent = LinkedMeshUtilities.FindAttachment(skeletonAnimation.skeleton, slotName, skinOfParent, parentAttachment) as MeshAttachment;
		if(parent == null) {
			return;
		}
		if(!string.IsNullOrEmpty(atlasAsset.name)) {
			var newRegion = atlasAsset.GetAtlas().FindRegion(regionName);
			// If the atlas has no region with this exact name, the attachment keeps its current
			// region.
			if(newRegion != null) {
				LinkedMeshUtilities.SetRegion(parent, newRegion);
			}
		}
	}
	public void ChangeEquipment(SkeletonAnimation skeletonAnimation, string[] slotName, string[] parentAttachment, AtlasAsset atlasAsset, string[] regionName, MonoBehaviour monoBeh) {
		if(!skeletonAnimation) return;
		// slotName sets the loop count, so parentAttachment and regionName need at least as many
		// entries or indexing throws.
		for (int i = 0; i < slotName.Length; i++) {
				// Each entry receives its own instantiated copy of the atlas asset.
				MeshChanger (skeletonAnimation, slotName [i], parentAttachment [i], UnityEngine.Object.Instantiate(atlasAsset), regionName [i]);
		}
		skeletonAnimation.Initialize (false);
	}
	IEnumerator ChangeEquipmentCoroutine (SkeletonAnimation skeletonAnimation, string[] slotName, string[] parentAttachment, AtlasAsset atlasAsset, string[] regionName){
		
		for (int i = 0; i < slotName.Length ; i++){
			MeshChanger(skeletonAnimation, slotName[i], parentAttachment[i], atlasAsset, regionName[i]);
			// Yields between entries, so the changes are spread across later frames instead of all
			// landing in one.
			yield return new WaitForSeconds(0f);
		}
	}
	public static class LinkedMeshUtilities {
		
		public static Attachment FindAttachment (Skeleton skeleton, string slotName, string skinName, string attachmentName) {
			try{
			int slotIndex = skeleton.FindSlotIndex(slotName);
			// An unknown skin name makes FindSkin return null, so the next line throws, and the
			// catch logs and returns null.
			Spine.Skin skin = string.IsNullOrEmpty(skinName) ? skeleton.data.defaultSkin : skeleton.data.FindSkin(skinName);
			Attachment attachment = skin.GetAttachment(slotIndex, attachmentName);
			return attachment;
			}catch(System.Exception){
				Debug.Log ("FindAttachment Error");
				return null;
			}
		}

		public static void SetRegion (MeshAttachment attachment, AtlasRegion region, bool updateUVs = true) {
			// Setting the region as RendererObject makes the renderer take its texture page from
			// the new region.
			attachment.RendererObject = region;
			attachment.RegionU = region.u;
			attachment.RegionV = region.v;
			attachment.RegionU2 = region.u2;
			attachment.RegionV2 = region.v2;
			attachment.RegionRotate = region.rotate;
			attachment.regionOffsetX = region.offsetX;
			attachment.regionOffsetY = region.offsetY;
			attachment.regionWidth = region.width;
			attachment.regionHeight = region.height;
			attachment.regionOriginalWidth = region.originalWidth;
			attachment.regionOriginalHeight = region.originalHeight;
			// Passing false skips recomputing the vertex UVs from the new region rectangle, so the
			// mesh keeps its old UVs until UpdateUVs runs.
			if(updateUVs) 
				attachment.UpdateUVs();
		}
	}
}

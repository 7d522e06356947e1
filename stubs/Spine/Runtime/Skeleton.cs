// Stand-in for the Spine runtime: a skeleton's setup data (animations, skins, slots) and its posed state (skin, flip, color).
using System;
using System.Collections.Generic;

namespace Spine
{
	public class SkeletonData
	{
		/// <summary>The length given to an animation the data doesn't describe (the stand-in has no art data).</summary>
		public const float PlainDuration = 1f;

		public Skin defaultSkin;
		private readonly ExposedList<Skin> skins = new ExposedList<Skin>();
		private readonly ExposedList<SlotData> slots = new ExposedList<SlotData>();
		private readonly ExposedList<Animation> animations = new ExposedList<Animation>();

		public SkeletonData()
		{
			defaultSkin = new Skin("default");
			skins.Add(defaultSkin);
		}

		public ExposedList<Skin> Skins
		{
			get { return skins; }
		}

		public ExposedList<SlotData> Slots
		{
			get { return slots; }
		}

		/// <summary>The named animation; one the data doesn't hold yet is added with the plain duration.</summary>
		public Animation FindAnimation(string animationName)
		{
			if (animationName == null)
			{
				throw new ArgumentNullException("animationName");
			}
			foreach (Animation a in animations)
			{
				if (a.name == animationName)
				{
					return a;
				}
			}
			Animation added = new Animation(animationName, PlainDuration);
			animations.Add(added);
			return added;
		}

		/// <summary>The named skin; one the data doesn't hold yet is added empty (no art data).</summary>
		public Skin FindSkin(string skinName)
		{
			if (skinName == null)
			{
				throw new ArgumentNullException("skinName");
			}
			foreach (Skin s in skins)
			{
				if (s.name == skinName)
				{
					return s;
				}
			}
			Skin added = new Skin(skinName);
			skins.Add(added);
			return added;
		}

		public int FindSlotIndex(string slotName)
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (slots.Items[i].name == slotName)
				{
					return i;
				}
			}
			return -1;
		}
	}

	public class SlotData
	{
		public readonly int index;
		public readonly string name;
		/// <summary>The attachment the slot shows in the setup pose.</summary>
		public string attachmentName;

		public SlotData(int index, string name)
		{
			this.index = index;
			this.name = name;
		}
	}

	/// <summary>A slot of a posed skeleton and the attachment it shows.</summary>
	public class Slot
	{
		public readonly SlotData data;
		public Attachment Attachment { get; set; }

		public Slot(SlotData data)
		{
			this.data = data;
		}
	}

	public class Skeleton
	{
		public readonly SkeletonData data;
		public Skin skin;
		public bool flipX, flipY;
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		private readonly List<Slot> slots = new List<Slot>();

		public Skeleton(SkeletonData data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			this.data = data;
			foreach (SlotData slotData in data.Slots)
			{
				slots.Add(new Slot(slotData));
			}
			SetSlotsToSetupPose();
		}

		public SkeletonData Data
		{
			get { return data; }
		}

		public Skin Skin
		{
			get { return skin; }
			set { SetSkin(value); }
		}

		public bool FlipX
		{
			get { return flipX; }
			set { flipX = value; }
		}

		public bool FlipY
		{
			get { return flipY; }
			set { flipY = value; }
		}

		public float A
		{
			get { return a; }
			set { a = value; }
		}

		public int FindSlotIndex(string slotName)
		{
			return data.FindSlotIndex(slotName);
		}

		/// <summary>Changes to the named skin of the data.</summary>
		public void SetSkin(string skinName)
		{
			SetSkin(data.FindSkin(skinName));
		}

		/// <summary>Changes the skin; slots showing an attachment of the old skin take the new skin's one of that name.</summary>
		public void SetSkin(Skin newSkin)
		{
			if (newSkin != null && skin != null)
			{
				foreach (Slot slot in slots)
				{
					string name = slot.data.attachmentName;
					if (name != null)
					{
						Attachment attachment = newSkin.GetAttachment(slot.data.index, name);
						if (attachment != null)
						{
							slot.Attachment = attachment;
						}
					}
				}
			}
			skin = newSkin;
		}

		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}

		/// <summary>Each slot shows its setup attachment, looked up in the skin and then in the default skin.</summary>
		public void SetSlotsToSetupPose()
		{
			foreach (Slot slot in slots)
			{
				string name = slot.data.attachmentName;
				slot.Attachment = name == null ? null : GetAttachment(slot.data.index, name);
			}
		}

		private Attachment GetAttachment(int slotIndex, string attachmentName)
		{
			Attachment attachment = skin == null ? null : skin.GetAttachment(slotIndex, attachmentName);
			if (attachment == null && data.defaultSkin != null)
			{
				attachment = data.defaultSkin.GetAttachment(slotIndex, attachmentName);
			}
			return attachment;
		}
	}

	public class Skin
	{
		public readonly string name;
		private readonly Dictionary<AttachmentKeyTuple, Attachment> attachments = new Dictionary<AttachmentKeyTuple, Attachment>();

		public Skin(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public Dictionary<AttachmentKeyTuple, Attachment> Attachments
		{
			get { return attachments; }
		}

		/// <summary>Puts the attachment under the slot and name, in place of any there.</summary>
		public void AddAttachment(int slotIndex, string name, Attachment attachment)
		{
			attachments[new AttachmentKeyTuple(slotIndex, name)] = attachment;
		}

		/// <summary>The attachment under the slot and name, or null.</summary>
		public Attachment GetAttachment(int slotIndex, string name)
		{
			Attachment attachment;
			attachments.TryGetValue(new AttachmentKeyTuple(slotIndex, name), out attachment);
			return attachment;
		}

		public struct AttachmentKeyTuple : IEquatable<AttachmentKeyTuple>
		{
			public readonly int slotIndex;
			public readonly string name;

			public AttachmentKeyTuple(int slotIndex, string name)
			{
				this.slotIndex = slotIndex;
				this.name = name;
			}

			public bool Equals(AttachmentKeyTuple other)
			{
				return slotIndex == other.slotIndex && string.Equals(name, other.name, StringComparison.Ordinal);
			}

			public override bool Equals(object obj)
			{
				return obj is AttachmentKeyTuple && Equals((AttachmentKeyTuple)obj);
			}

			public override int GetHashCode()
			{
				return slotIndex * 37 + (name == null ? 0 : name.GetHashCode());
			}
		}
	}

	public abstract class Attachment
	{
		public string Name { get; private set; }

		protected Attachment(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			Name = name;
		}
	}

	/// <summary>A mesh attachment: the atlas region it draws and that region's texture coordinates.</summary>
	public class MeshAttachment : Attachment
	{
		public object RendererObject;
		public float RegionU, RegionV, RegionU2, RegionV2;
		public bool RegionRotate;
		public float regionOffsetX, regionOffsetY, regionWidth, regionHeight, regionOriginalWidth, regionOriginalHeight;
		/// <summary>The UVs of the mesh corners within the atlas page, set by UpdateUVs.</summary>
		public float[] uvs = new float[0];

		public MeshAttachment(string name)
			: base(name)
		{
		}

		/// <summary>Maps the mesh's corners onto the region's rectangle of the atlas page.</summary>
		public void UpdateUVs()
		{
			float u = RegionU, v = RegionV, width = RegionU2 - RegionU, height = RegionV2 - RegionV;
			uvs = RegionRotate
				? new float[] { u, v + height, u, v, u + width, v, u + width, v + height }
				: new float[] { u, v, u + width, v, u + width, v + height, u, v + height };
		}
	}

	/// <summary>A list whose backing array callers may read directly.</summary>
	public class ExposedList<T> : IEnumerable<T>
	{
		public T[] Items = new T[4];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length)
			{
				Array.Resize(ref Items, Count * 2);
			}
			Items[Count++] = item;
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return Items[i];
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

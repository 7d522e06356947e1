// Stand-in for the Spine runtime (spine-unity): the component that plays a skeleton's animations on the frame clock; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;
		public bool loop;
		public float timeScale = 1f;
		public bool clearStateOnDisable;
		[SerializeField]
		protected string _animationName;

		private Skeleton skeletonField;
		private Spine.AnimationState stateField;
		// The instance id of the component the skeleton and state were built for (a copy made by
		// Instantiate builds its own).
		private int builtFor;

		public SkeletonDataAsset SkeletonDataAsset
		{
			get { return skeletonDataAsset; }
			set { skeletonDataAsset = value; }
		}

		public Skeleton skeleton
		{
			get { Build(); return skeletonField; }
			set { Build(); skeletonField = value; }
		}

		public Skeleton Skeleton
		{
			get { return skeleton; }
		}

		public Spine.AnimationState state
		{
			get { Build(); return stateField; }
		}

		public Spine.AnimationState AnimationState
		{
			get { return state; }
		}

		/// <summary>The animation on track 0. Setting it plays that animation with <see cref="loop"/>; setting the
		/// name already playing with the same loop keeps it running; null or "" clears the track.</summary>
		public string AnimationName
		{
			get
			{
				TrackEntry entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.name;
			}
			set
			{
				TrackEntry entry = state.GetCurrent(0);
				if (entry != null && entry.Animation.name == value && entry.Loop == loop)
				{
					return;
				}
				_animationName = value;
				if (string.IsNullOrEmpty(value))
				{
					state.ClearTrack(0);
				}
				else
				{
					state.SetAnimation(0, value, loop);
				}
			}
		}

		/// <summary>Builds the skeleton and the animation state from the data asset (blank data when none is
		/// set), applies initialSkinName and starts the animation named in the component. Without overwrite,
		/// a component already built is left as it is.</summary>
		public void Initialize(bool overwrite)
		{
			if (builtFor == GetInstanceID() && !overwrite)
			{
				return;
			}
			builtFor = GetInstanceID();
			if (skeletonDataAsset == null)
			{
				skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
			}
			SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
			skeletonField = new Skeleton(data);
			if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
			{
				skeletonField.SetSkin(initialSkinName);
			}
			skeletonField.SetSlotsToSetupPose();
			stateField = new Spine.AnimationState(new AnimationStateData(data));
			if (!string.IsNullOrEmpty(_animationName))
			{
				stateField.SetAnimation(0, _animationName, loop);
			}
		}

		private void Build()
		{
			if (builtFor != GetInstanceID())
			{
				Initialize(true);
			}
		}

		/// <summary>Back to the setup pose with no animation on any track.</summary>
		public void ClearState()
		{
			skeleton.SetToSetupPose();
			state.ClearTracks();
		}

		/// <summary>Plays the component's animation once from its start; the track is cleared (End) when it completes.</summary>
		public void OneShotStart()
		{
			if (string.IsNullOrEmpty(_animationName))
			{
				return;
			}
			state.SetAnimation(0, _animationName, false).endOnComplete = true;
		}

		protected virtual void Awake()
		{
			Initialize(false);
		}

		protected virtual void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}

		protected virtual void OnDisable()
		{
			if (clearStateOnDisable && builtFor == GetInstanceID())
			{
				ClearState();
			}
		}
	}

	public static class SkeletonExtensions
	{
		public static void SetColor(this Skeleton skeleton, Color color)
		{
			skeleton.r = color.r;
			skeleton.g = color.g;
			skeleton.b = color.b;
			skeleton.a = color.a;
		}
	}
}

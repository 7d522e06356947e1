// Stand-in for the Spine runtime: animation tracks that keep the current animation and raise Start/Complete/End on the frame clock.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public delegate void EventHandler(TrackEntry trackEntry, Event e);

		private readonly AnimationStateData data;
		private readonly List<TrackEntry> tracks = new List<TrackEntry>();
		// Start, Complete and End notices waiting for the next Update, in the order they happened.
		private readonly List<KeyValuePair<TrackEntry, int>> queue = new List<KeyValuePair<TrackEntry, int>>();
		private const int QueuedStart = 0, QueuedComplete = 1, QueuedEnd = 2;

		public event TrackEntryDelegate Start, End, Complete;

		public AnimationState(AnimationStateData data)
		{
			this.data = data;
		}

		public AnimationStateData Data
		{
			get { return data; }
		}

		public float TimeScale { get; set; } = 1f;

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		/// <summary>Plays the animation on the track now, in place of what the track held.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetAnimation(trackIndex, data.skeletonData.FindAnimation(animationName), loop);
		}

		/// <summary>As SetAnimation, crossfading from the track's animation over mixDuration seconds (the stand-in draws nothing, so the new one plays at once).</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, float mixDuration, bool loop)
		{
			return SetAnimation(trackIndex, animationName, loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			TrackEntry entry = new TrackEntry(animation, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			SetCurrent(trackIndex, null);
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				ClearTrack(i);
			}
		}

		private void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex)
			{
				tracks.Add(null);
			}
			TrackEntry old = tracks[trackIndex];
			if (old != null)
			{
				queue.Add(new KeyValuePair<TrackEntry, int>(old, QueuedEnd));
			}
			tracks[trackIndex] = entry;
			if (entry != null)
			{
				queue.Add(new KeyValuePair<TrackEntry, int>(entry, QueuedStart));
			}
		}

		/// <summary>Advances every track by delta seconds (times TimeScale) and raises what happened.</summary>
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
				{
					continue;
				}
				float duration = entry.Animation.duration;
				float before = entry.TrackTime;
				entry.TrackTime += delta * entry.TimeScale;
				if (duration <= 0f)
				{
					if (!entry.completedOnce)
					{
						entry.completedOnce = true;
						queue.Add(new KeyValuePair<TrackEntry, int>(entry, QueuedComplete));
					}
				}
				else if (entry.Loop)
				{
					int loops = (int)(entry.TrackTime / duration) - (int)(before / duration);
					for (int n = 0; n < loops; n++)
					{
						queue.Add(new KeyValuePair<TrackEntry, int>(entry, QueuedComplete));
					}
				}
				else if (before < duration && entry.TrackTime >= duration)
				{
					queue.Add(new KeyValuePair<TrackEntry, int>(entry, QueuedComplete));
				}
				if (entry.endOnComplete && entry.IsComplete)
				{
					ClearTrack(i);
				}
			}
			Drain();
		}

		private void Drain()
		{
			// A listener may set or clear animations; what that queues is raised in this same pass.
			for (int i = 0; i < queue.Count; i++)
			{
				TrackEntry entry = queue[i].Key;
				switch (queue[i].Value)
				{
					case QueuedStart:
						entry.OnStart();
						if (Start != null) Start(entry);
						break;
					case QueuedComplete:
						entry.OnComplete();
						if (Complete != null) Complete(entry);
						break;
					default:
						entry.OnEnd();
						if (End != null) End(entry);
						break;
				}
			}
			queue.Clear();
		}
	}

	public class AnimationStateData
	{
		public readonly SkeletonData skeletonData;

		public AnimationStateData(SkeletonData skeletonData)
		{
			this.skeletonData = skeletonData;
		}

		public SkeletonData SkeletonData
		{
			get { return skeletonData; }
		}
	}

	/// <summary>One animation playing on a track.</summary>
	public class TrackEntry
	{
		public readonly Animation animation;
		internal bool endOnComplete;
		internal bool completedOnce;

		public event AnimationState.TrackEntryDelegate Start, End, Complete;

		internal TrackEntry(Animation animation, bool loop)
		{
			this.animation = animation;
			Loop = loop;
		}

		public Animation Animation
		{
			get { return animation; }
		}

		public bool Loop { get; set; }

		public float TimeScale { get; set; } = 1f;

		/// <summary>Seconds played since the entry started.</summary>
		public float TrackTime { get; set; }

		/// <summary>True once the animation has played to its end at least once.</summary>
		public bool IsComplete
		{
			get { return TrackTime >= animation.duration; }
		}

		internal void OnStart() { if (Start != null) Start(this); }
		internal void OnComplete() { if (Complete != null) Complete(this); }
		internal void OnEnd() { if (End != null) End(this); }
	}

	public class Animation
	{
		public readonly string name;
		public float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}
	}

	/// <summary>An event keyed in an animation (the stand-in's data has none).</summary>
	public class Event
	{
	}
}

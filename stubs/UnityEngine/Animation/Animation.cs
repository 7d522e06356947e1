// Stand-in for Unity (UnityEngine): Animation (legacy clips), AnimationClip and Animator; nothing moves, a played clip counts as playing for its length on the frame clock.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; internal set; }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	// A clip added to an Animation under a name, with its playback speed.
	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;

		public string name { get { return m_Clip.name; } }
		public float length { get { return m_Clip.length; } }
		public float speed { get; set; } = 1f;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationState m_Playing;
		float m_StartTime;

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return m_States.TryGetValue(name, out s) ? s : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationClip copy = new AnimationClip { name = newName, length = clip == null ? 0f : clip.length };
			m_States[newName] = new AnimationState { m_Clip = copy };
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.m_Clip;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			if (!m_States.ContainsKey(clip.name))
				m_States[clip.name] = new AnimationState { m_Clip = clip };
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			m_Playing = s;
			m_StartTime = Time.time;
			return true;
		}

		public void Stop() { m_Playing = null; }

		// Playing until the clip's length has passed at the state's speed.
		public bool isPlaying
		{
			get { return m_Playing != null && (Time.time - m_StartTime) * Mathf.Abs(m_Playing.speed) < m_Playing.length; }
		}

		public bool IsPlaying(string name) { return isPlaying && m_Playing.name == name; }
	}

	public struct AnimatorStateInfo
	{
		readonly string m_Name;

		internal AnimatorStateInfo(string name) { m_Name = name; }

		public bool IsName(string name) { return m_Name == name; }
	}

	// Without controller assets, each trigger leads to the state of its own name.
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		string m_State = "";

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string name) { m_State = name; }
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }
	}
}

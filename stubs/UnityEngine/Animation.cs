// Stand-in for the Unity engine's animation: Animation keeps its clips and which of them play, an
// AnimationState's time runs with the game's time (Time.time) while it plays, Animator keeps the
// state it was told to play and its speed, AnimationCurve evaluates its keys. Nothing moves: no
// pose is computed. A clip's length is AnimationClip.length; an Animator state without a clip lasts
// one second.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2, ClampForever = 8 }

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationClip> m_clips = new List<AnimationClip>();
		[SerializeField] List<string> m_names = new List<string>();
		/// <summary>This instance's states, one per clip, made on first use.</summary>
		List<AnimationState> m_states;

		List<AnimationState> States()
		{
			if (m_states == null)
			{
				m_states = new List<AnimationState>();
				for (int i = 0; i < m_clips.Count; i++) m_states.Add(new AnimationState(m_clips[i], m_names[i]));
			}
			return m_states;
		}

		public AnimationState this[string name] { get { return States().Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }
		public int GetClipCount() { return m_clips.Count; }
		public AnimationClip GetClip(string name)
		{
			int i = m_names.IndexOf(name);
			return i < 0 ? null : m_clips[i];
		}
		/// <summary>Adds clip under newName, replacing a clip of that name.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> states = States();
			int i = m_names.IndexOf(newName);
			if (i >= 0)
			{
				m_clips.RemoveAt(i);
				m_names.RemoveAt(i);
				states.RemoveAt(i);
			}
			m_clips.Add(clip);
			m_names.Add(newName);
			states.Add(new AnimationState(clip, newName));
		}

		/// <summary>Plays the named state and stops the others; one that already plays goes on.</summary>
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in States())
				if (s != state) s.Stop();
			if (!state.enabled) state.weight = 1f;
			state.enabled = true;
			return true;
		}
		/// <summary>No blending is computed: the named state plays at once.</summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		/// <summary>Stops every state and rewinds it.</summary>
		public void Stop() { foreach (AnimationState s in States()) s.Stop(); }
		/// <summary>Would pose the model at the states' times: there is no pose.</summary>
		public void Sample() { }
		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}
		public bool isPlaying { get { return States().Exists(s => s.enabled); } }
	}

	public class AnimationState
	{
		readonly AnimationClip m_clip;
		readonly string m_name;
		bool m_enabled;
		float m_time, m_speed = 1f, m_stamp;
		public WrapMode wrapMode;
		public float weight;

		internal AnimationState(AnimationClip clip, string name) { m_clip = clip; m_name = name; }

		public string name { get { return m_name; } }
		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip != null ? m_clip.length : 0f; } }
		/// <summary>Playing: a state that is not looping or clamped stops (and rewinds) at its end.</summary>
		public bool enabled
		{
			get { Advance(); return m_enabled; }
			set { Advance(); m_enabled = value; }
		}
		public float time
		{
			get { Advance(); return m_time; }
			set { Advance(); m_time = value; }
		}
		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}
		public float speed
		{
			get { return m_speed; }
			set { Advance(); m_speed = value; }
		}

		public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }

		internal void Stop()
		{
			m_enabled = false;
			m_time = 0f;
			m_stamp = Time.time;
		}

		/// <summary>Brings the state's time up to the current game time.</summary>
		void Advance()
		{
			float now = Time.time;
			if (m_enabled)
			{
				m_time += Math.Max(0f, now - m_stamp) * m_speed;
				if (wrapMode != WrapMode.Loop && wrapMode != WrapMode.ClampForever && m_time >= length)
				{
					m_enabled = false;
					m_time = 0f;
				}
			}
			m_stamp = now;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal float m_normalizedTime;
		public float normalizedTime { get { return m_normalizedTime; } }
		/// <summary>A controller's states don't loop here.</summary>
		public bool loop { get { return false; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_clip;
		public AnimationClip clip { get { return m_clip; } }
	}

	/// <summary>Plays one state at a time: the one last played, else the controller's first clip.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		float m_speed = 1f;
		string m_state;
		bool m_stopped;
		float m_time, m_stamp = Time.time;
		/// <summary>The triggers set and not yet used.</summary>
		readonly HashSet<string> m_triggers = new HashSet<string>();

		public float speed
		{
			get { return m_speed; }
			set { Advance(); m_speed = value; }
		}
		public void Play(string stateName)
		{
			m_state = stateName;
			m_stopped = false;
			m_time = 0f;
			m_stamp = Time.time;
		}
		public void SetTrigger(string name) { m_triggers.Add(name); }
		/// <summary>Back to the default state, from its start.</summary>
		public void Rebind()
		{
			m_state = null;
			m_triggers.Clear();
			m_stopped = false;
			m_time = 0f;
			m_stamp = Time.time;
		}
		public void Stop() { Advance(); m_stopped = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimationClip clip = CurrentClip();
			float length = clip != null && clip.length > 0f ? clip.length : 1f;
			Advance();
			return new AnimatorStateInfo { m_normalizedTime = m_time / length };
		}
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip clip = CurrentClip();
			return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_clip = clip } };
		}

		AnimationClip CurrentClip()
		{
			if (runtimeAnimatorController == null) return null;
			foreach (AnimationClip c in runtimeAnimatorController.animationClips)
				if (c != null && (m_state == null || c.name == m_state)) return c;
			return null;
		}
		void Advance()
		{
			float now = Time.time;
			if (!m_stopped) m_time += Math.Max(0f, now - m_stamp) * m_speed;
			m_stamp = now;
		}
	}

	/// <summary>Keys joined by straight lines, held flat before the first and after the last.</summary>
	public class AnimationCurve
	{
		readonly float[] m_times, m_values;
		AnimationCurve(float[] times, float[] values) { m_times = times; m_values = values; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });
		}
		public float Evaluate(float time)
		{
			int n = m_times.Length;
			if (n == 0) return 0f;
			if (time <= m_times[0]) return m_values[0];
			for (int i = 1; i < n; i++)
				if (time <= m_times[i])
				{
					float span = m_times[i] - m_times[i - 1];
					return span <= 0f ? m_values[i] : Mathf.LerpUnclamped(m_values[i - 1], m_values[i], (time - m_times[i - 1]) / span);
				}
			return m_values[n - 1];
		}
	}
}

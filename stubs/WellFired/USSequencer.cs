// Stand-in for the WellFired uSequencer cut-scene player: a sequence plays for its Duration of
// game time, then stops and reports PlaybackFinished. Its timelines (animation, sound, camera)
// are not played; its message events (USSendMessageEvent, under the sequence) are sent.
using UnityEngine;

namespace WellFired
{
	public class USSequencer : MonoBehaviour
	{
		public delegate void PlaybackDelegate(USSequencer sequencer);

		public PlaybackDelegate PlaybackFinished;
		/// <summary>Length of the sequence in seconds.</summary>
		public float Duration = 1f;
		public float RunningTime { get; private set; }
		public bool IsPlaying { get; private set; }

		public void Play()
		{
			IsPlaying = true;
		}

		public void Stop()
		{
			IsPlaying = false;
			RunningTime = 0f;
		}

		void Update()
		{
			if (!IsPlaying) return;
			float was = RunningTime;
			RunningTime += Time.deltaTime;
			foreach (USSendMessageEvent e in GetComponentsInChildren<USSendMessageEvent>(true))
				if (e.FireTime >= was && e.FireTime < RunningTime && e.receiver != null)
					e.receiver.SendMessage(e.action, SendMessageOptions.DontRequireReceiver);
			if (RunningTime < Duration) return;
			RunningTime = Duration;
			IsPlaying = false;
			if (PlaybackFinished != null) PlaybackFinished(this);
		}
	}

	/// <summary>A message event of a sequence: at FireTime of its playback the sequence sends the
	/// message action to receiver.</summary>
	public class USSendMessageEvent : MonoBehaviour
	{
		public GameObject receiver;
		public string action;
		public float FireTime;
	}
}

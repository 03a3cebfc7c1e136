// Stand-in for NGUI's UISpriteAnimation: plays the sprites of its sprite's atlas whose names start
// with namePrefix, in name order, framesPerSecond a second. Looping, it starts over; otherwise it
// stops after the last frame (at once when there is none) and runs FinishListener.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	public Action<UISpriteAnimation> FinishListener;

	UISprite m_sprite;
	readonly List<string> m_frames = new List<string>();
	string m_framesPrefix;
	int m_index;
	float m_time;

	void Update()
	{
		if (m_sprite == null) m_sprite = GetComponent<UISprite>();
		if (m_framesPrefix != namePrefix) CollectFrames();
		if (m_frames.Count > 0 && framesPerSecond > 0)
		{
			m_time += Time.deltaTime;
			float frameTime = 1f / framesPerSecond;
			while (m_time >= frameTime)
			{
				m_time -= frameTime;
				if (m_index + 1 < m_frames.Count) m_index++;
				else if (loop) m_index = 0;
				else { Finish(); return; }
				m_sprite.spriteName = m_frames[m_index];
			}
			return;
		}
		if (!loop) Finish();
	}

	void CollectFrames()
	{
		m_framesPrefix = namePrefix;
		m_frames.Clear();
		m_index = 0;
		m_time = 0f;
		if (m_sprite == null || m_sprite.atlas == null) return;
		foreach (string name in m_sprite.atlas.spriteNames)
			if (name.StartsWith(namePrefix ?? "", StringComparison.Ordinal)) m_frames.Add(name);
		m_frames.Sort(StringComparer.Ordinal);
		if (m_frames.Count > 0) m_sprite.spriteName = m_frames[0];
	}

	void Finish()
	{
		enabled = false;
		if (FinishListener != null) FinishListener(this);
	}
}

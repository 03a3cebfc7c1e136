/*
 * Toggles a wall effect. Start hides it, RunStart shows it and plays its particles, and EndStart
 * stops the particles and hides the object two seconds later through TimerEx.
 */
using UnityEngine;

public class BattleAreaWall : MonoBehaviour {
	private ParticleSystem	m_particleSystem = null;
	
	void Start () {
		m_particleSystem = GetComponent<ParticleSystem>();
		if(m_particleSystem != null) {
			m_particleSystem.Stop();
		}
		gameObject.SetActive(false);
	}
	
	void Update () {
		
	}
	
	public void RunStart() {
		gameObject.SetActive(true);
		if(m_particleSystem != null) {
			m_particleSystem.Play(true);
		}
	}
	
	public void EndStart() {
		if(m_particleSystem != null) {
			m_particleSystem.Stop();
		}
		// The delay lets the emitted particles fade out before the object is deactivated.
		TimerEx.GetClass().AddTimerExInfo(2.0f, 1, End, false);
	}
	
	public void End() {
		gameObject.SetActive(false);
	}
}

/*
 * Counts down a random interval between _minDelay and _maxDelay each frame; when it runs out, it
 * draws a new interval, enables every Light_Fade component on this object and its children, and
 * replays every ParticleSystem there.
 */
using UnityEngine;




public class Light_Particle_Trigger : MonoBehaviour
{
	public float _minDelay;
	public float _maxDelay;
	private float _next;
	
	
	void Start ()
	{
		_next = generate_next();
	}
	
	
	private float generate_next()
	{
		return (Random.value * (_maxDelay - _minDelay) + _minDelay);
	}
	
	void Update()
	{
		_next -= Time.deltaTime;
		
		if(_next < 0f)
		{
			_next = generate_next();
			
			foreach(Light_Fade c in GetComponentsInChildren<Light_Fade>())
			{
				c.enabled = true;
			}
			
			foreach(ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
			{
				p.Play();
			}
		}
	}

	
	
}

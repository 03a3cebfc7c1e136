/*
 * Small timed components that each act on the GameObject they sit on: switching it and all its
 * descendants on or off, destroying it, spinning or sliding it along animation curves, or playing
 * or stopping its particle system. The one-shot actions wait in coroutines started from Start.
 * Object_Rotate and Object_Translate instead advance a normalized time every Update, and OnEnable
 * stores their delay as negative time.
 */
using UnityEngine;
using System.Collections;




public class Object_ActivateDeactivate : MonoBehaviour
{
	public float _delay;
	public bool _activate;
	public bool _deactivate;
	
	private GameObject _gameObject;
	
	
	void Start()
	{
		_gameObject = gameObject;
		
		if(_gameObject != null)
		{
			StartCoroutine(ActivateDeactivate());
		}
	}
	
	
	/// <summary>
	/// Acts only when exactly one of _activate and _deactivate is set; with both or neither, the
	/// wait ends and nothing changes. If the object is deactivated before the wait ends, Unity
	/// stops the coroutine and the action never runs.
	/// </summary>
	IEnumerator ActivateDeactivate()
	{
		yield return new WaitForSeconds(_delay);
		
		if(_gameObject != null && _activate == true && _deactivate == false)
		{
			SetActiveRecursively(_gameObject, true);
		}
		else if(_gameObject != null && _deactivate == true && _activate == false)
		{
			SetActiveRecursively(_gameObject, false);
		}
	}
	
	/// <summary>
	/// Sets the root first, then every descendant depth-first, so children that were deliberately
	/// inactive are forced to match; after a recursive false, re-enabling only the root leaves the
	/// children hidden.
	/// </summary>
	public static void SetActiveRecursively(GameObject rootObject, bool active)
    {
        rootObject.SetActive(active);

        foreach (Transform childTransform in rootObject.transform)
        {
            SetActiveRecursively(childTransform.gameObject, active);
        }
    }
}


public class Object_Destroy : MonoBehaviour
{
	public float _delay = 4.0f;
	
	private GameObject _gameObject;

	
	void Start ()
	{
		_gameObject = gameObject;
		
		if(_gameObject != null)
		{
			Destroy(gameObject, _delay);
		}
	}
}

public class Object_Rotate : MonoBehaviour
{
	public float _duration = 1.0f;
	public float _multiplier = 360.0f;
	public bool _loop;
	public float _delay;
	public bool _rotateX;
	public bool _rotateY;
	public bool _rotateZ;
	public AnimationCurve _curveX = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve _curveY = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve _curveZ = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	
	private float _time;
	private Vector3 _rot;

	void Start ()
	{
		_rot = gameObject.transform.localEulerAngles;
	}
	
	void Update ()
	{
		// _time is normalized progress: 0 to 1 spans one _duration, and values below 0 are delay
		// still to run. Keep _duration above zero, since it divides both this step and the delay.
		_time += Time.deltaTime / _duration;
		
		if(_time < 0f) // delay
		{
			return;
		}
		else if(_time > 1f) // loop
		{
			_time = 0f;
			
			// Rebasing to the angles reached so far makes each loop build on the last, so the
			// default linear curve with _multiplier 360 turns roughly a full circle every
			// _duration seconds.
			_rot = transform.localEulerAngles; // set base
			
			if(!_loop)
			{
				this.enabled = false;
			}
		}
		
		Vector3 v = new Vector3(0f, 0f, 0f);
		v.x = _rotateX ? _curveX.Evaluate(_time) * _multiplier : 0f;
		v.y = _rotateY ? _curveY.Evaluate(_time) * _multiplier : 0f;
		v.z = _rotateZ ? _curveZ.Evaluate(_time) * _multiplier : 0f;
		
		transform.localEulerAngles = _rot + v;
	}
	
	void OnEnable()
	{
		// OnEnable runs before Start and on every re-enable, so each enable restarts the delay:
		// _delay 0.5 and _duration 2 give -0.25, which reaches 0 after 0.5 seconds.
		_time = -_delay / _duration;
	}
}

public class Object_Translate : MonoBehaviour
{
	public float _duration = 1.0f;
	public float _multiplier = 1.0f;
	public bool _loop;
	public float _delay;
	public bool _translateX;
	public bool _translateY;
	public bool _translateZ;
	public AnimationCurve _curveX = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve _curveY = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve _curveZ = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	
	private float _time;
	private Vector3 _pos;

	void Start ()
	{

		_pos = gameObject.transform.localPosition;
	}
	
	void Update ()
	{
		// Same timing as Object_Rotate, applied to localPosition; each loop moves on from where
		// the last one ended.
		_time += Time.deltaTime / _duration;

		if(_time < 0f) // delay
		{
			return;
		}
		else if(_time > 1f) // loop
		{
			_time = 0f;
			
			_pos = transform.localPosition; // set base
			
			if(!_loop)
			{
				this.enabled = false;
			}
		}
		
		Vector3 v = new Vector3(0f, 0f, 0f);
		v.x = _translateX ? _curveX.Evaluate(_time) * _multiplier : 0f;
		v.y = _translateY ? _curveY.Evaluate(_time) * _multiplier : 0f;
		v.z = _translateZ ? _curveZ.Evaluate(_time) * _multiplier : 0f;
		
		transform.localPosition = _pos + v;
	}
	
	void OnEnable()
	{
		_time = -_delay / _duration;
	}
}

public class Particles_PlayStop : MonoBehaviour
{
	public float _delay;
	public bool _play;
	public bool _stop;
	
	private ParticleSystem _particleSystem;
	
	
	void Start()
	{
		_particleSystem = GetComponent<ParticleSystem>();
		
		if(_particleSystem != null)
		{
			StartCoroutine(StopPlay());
		}
	}
	
	
	IEnumerator StopPlay()
	{
		// With no positive delay, the coroutine runs through without yielding, so Play or Stop
		// happens inside Start itself.
		if(_delay > 0.0f)
		{
			yield return new WaitForSeconds(_delay);
		}
		
		if(_particleSystem != null && _play == true && _stop == false)
		{
			_particleSystem.Play();
		}
		else if(_particleSystem != null && _play == false && _stop == true)
		{
			_particleSystem.Stop();
		}
	}
}

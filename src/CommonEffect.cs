/*
 * Shows m_objEffect for m_fPlayTime seconds. Awake hides it. RunPlay activates it and its
 * descendants, sends ResetAnimation to each, and schedules RunStop through TimerEx; RunStop hides
 * it again.
 */
using UnityEngine;

public class CommonEffect : MonoBehaviour 
{
	void Awake()
	{
		if( this.m_objEffect != null )
		{
			this.m_objEffect.SetActive( false );
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void RunPlay()
	{
		this.m_bPlay = true;

		this.m_objEffect.SetActive( true );

		// m_objEffect is activated first, so its descendants are found; objects that are
		// themselves inactive are skipped by this search.
		Transform[] childs = this.gameObject.GetComponentsInChildren<Transform>();

		for( int i = 0; i < childs.Length; i++ )
		{
			childs[ i ].gameObject.SetActive( true );
			childs[i].gameObject.SendMessage("ResetAnimation",SendMessageOptions.DontRequireReceiver);
		}

		TimerEx.GetClass().AddTimerExInfo( this.m_fPlayTime , 1 , RunStop , false );
	}

	public void RunStop()
	{
		this.m_bPlay = false;

		this.m_objEffect.SetActive( false );
	}

	public bool m_bPlay;

	public float m_fPlayTime;

	public GameObject m_objEffect;
}

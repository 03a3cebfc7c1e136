/*
 * Fades a ground marker in, pulses it and fades it out by changing only the alpha of "_TintColor"
 * on its child renderer's shared material. Play pins the marker to a world point and starts the
 * fade. Update then moves it through NONE, START, STAY, END and STOP, and Stop begins the
 * fade-out.
 */
using UnityEngine;

public class AtkRangeMark : MonoBehaviour {

	public E_ATK_RANGE_MARK_STATE m_nowState;
	private MeshRenderer m_mesh;
	private Material m_material;
	private Color m_baseColor;

	private Vector3 m_fixPos;

	private void InitData()
	{

		if (m_mesh != null)
			return;

		m_mesh = gameObject.GetComponentInChildren<MeshRenderer>();
		
		if(m_mesh != null)
		{
			// Writes go to the shared material, so every renderer using that material shows the
			// same tint.
			m_material = m_mesh.sharedMaterial;
			m_baseColor = m_material.GetColor("_TintColor");
			m_baseColor.a = 0.0f;
			SetColor(m_baseColor);
		}
	}

	// Use this for initialization
	void Start () {
	}

	private void LateUpdate()
	{
		transform.position = m_fixPos;
	}

	// Update is called once per frame
	void Update () 
	{
		transform.position = m_fixPos;

		switch(m_nowState)
		{
			case E_ATK_RANGE_MARK_STATE.NONE:
				// The material is found only here, so a mark must get one Update in NONE before
				// Play, or the fades change nothing.
				InitData();
				break;

			case E_ATK_RANGE_MARK_STATE.START:

				if(m_material != null)
				{
					Color cc = m_material.GetColor("_TintColor");
					// Alpha rises 2 per second, so starting from 0 it reaches the 0.5 cap in 0.25
					// s.
					cc.a += Time.deltaTime * 2.0f;
					
					if(cc.a >= 0.5f)
					{
						cc.a = 0.5f;
						SetState(E_ATK_RANGE_MARK_STATE.STAY);
					}
					
					SetColor(cc);
				}

				break;

			case E_ATK_RANGE_MARK_STATE.STAY:

				if(m_material != null)
				{
					float fPower = Mathf.Sin(Time.time) + 1.0f;
					fPower /= 2.0f;

					Color cc = m_material.GetColor("_TintColor");
					// fPower runs from 0 to 1, so alpha swings between 0.2 and 0.6 with a period
					// of about 6.28 s.
					cc.a = 0.2f + 0.4f * fPower;
					
					SetColor(cc);
				}
				break;

			case E_ATK_RANGE_MARK_STATE.END:

				if (m_material != null) 
				{
					Color cc = m_material.GetColor ("_TintColor");
					cc.a -= Time.deltaTime * 3.0f;
					
					if (cc.a <= 0.0f) {
						cc.a = 0.0f;
						SetState (E_ATK_RANGE_MARK_STATE.STOP);
					}
					
					SetColor (cc);
				}
			
				break;
		}
	}

	public void Play(Vector3 fixPos)
	{
		m_fixPos = fixPos;
		SetState(E_ATK_RANGE_MARK_STATE.START);
	}

	public void Stop()
	{
		SetState(E_ATK_RANGE_MARK_STATE.END);
	}

	private void SetColor(Color cc)
	{
		if(m_material != null)
		{
			m_material.SetColor("_TintColor", cc);
		}
	}

	public void SetState(E_ATK_RANGE_MARK_STATE state)
	{
		m_nowState = state;

		switch (m_nowState) 
		{
			case E_ATK_RANGE_MARK_STATE.START:

				SetColor(m_baseColor);

				break;

			case E_ATK_RANGE_MARK_STATE.STAY:
				break;
				
			case E_ATK_RANGE_MARK_STATE.END:
				break;
				
			case E_ATK_RANGE_MARK_STATE.STOP:
				SetColor(m_baseColor);
				break;
		}	
	}

}

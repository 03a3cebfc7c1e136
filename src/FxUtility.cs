/*
 * Drives per-object mesh effects under this GameObject. SetAlpha and SetUvPos take a "name,a,b"
 * string, find the child MeshFilter whose GameObject has that name, and queue an FxEventInfo for
 * it, replacing an earlier event on the same object. Update advances every queued event each frame
 * and removes those marked m_bDestory. Child mesh filters are collected only in Start, so a call
 * made before Start, or one naming an object added later, finds nothing and is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxEventInfo
{
	public E_FX_EVENT	m_eventType;
	public float m_fAlphaTarget;
	public float m_fAlphaSpeed;
	public float m_fAlphaStart;
	public float m_fUvSpeedX;
	public float m_fUvSpeedY;
	/// <summary>
	/// Progress of an alpha fade from 0 to 1, used as the Lerp factor between m_fAlphaStart and
	/// m_fAlphaTarget.
	/// </summary>
	public float m_fNowStep;
	public bool m_bDestory = false;
	public GameObject m_obj;
}

public class FxUtility : MonoBehaviour
{
	MeshFilter[] m_msfs;
	public List<FxEventInfo> m_listFxEventInfo = new List<FxEventInfo>();

	void Start ()
	{
		m_msfs = gameObject.GetComponentsInChildren<MeshFilter> ();
	}

	void Update ()
	{
		foreach(FxEventInfo eventInfo in m_listFxEventInfo)
		{
			if(eventInfo.m_eventType == E_FX_EVENT.ALPHA)
			{
				// With a speed of 2 the step reaches 1 after half a second. The final alpha is
				// applied on that frame and the event is flagged for removal.
				eventInfo.m_fNowStep += Time.deltaTime * eventInfo.m_fAlphaSpeed;
				if(eventInfo.m_fNowStep >= 1.0f)
				{
					eventInfo.m_fNowStep = 1.0f;
					eventInfo.m_bDestory = true;
				}
				
				MeshFilter m = GetMrf(eventInfo.m_obj.name);
				
				if(m != null)
				{
					Color[] colors = m.mesh.colors;
					for(int i=0;i<colors.Length;++i)
					{
						Color color = colors[i];
						color.a = Mathf.Lerp(eventInfo.m_fAlphaStart,eventInfo.m_fAlphaTarget,eventInfo.m_fNowStep);
						colors[i] = color;
					}
					m.mesh.colors = colors;
				}
			}
			else if(eventInfo.m_eventType == E_FX_EVENT.UV)
			{
				MeshFilter m = GetMrf(eventInfo.m_obj.name);
				
				if(m != null)
				{
					// The renderer's material offset is moved by deltaTime times each axis speed,
					// once for every entry in its materials array.
					foreach(Material mat in eventInfo.m_obj.GetComponent<Renderer>().materials)
					{
						Vector2 newUV = eventInfo.m_obj.GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
						newUV.x += Time.deltaTime * eventInfo.m_fUvSpeedX;
						newUV.y += Time.deltaTime * eventInfo.m_fUvSpeedY;
						eventInfo.m_obj.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", newUV);
					}
					
					// A UV event with any nonzero speed stays queued until a later SetUvPos or
					// SetAlpha call on the same object replaces it.
					if(eventInfo.m_fUvSpeedX == 0.0f && eventInfo.m_fUvSpeedY == 0.0f)
					{
						// 스피드가 0이면 그냥 리턴 해주면 된다
						eventInfo.m_bDestory = true;
					}
				}
			}
		}
		
		for(int i=0;i<m_listFxEventInfo.Count;++i)
		{
			if(m_listFxEventInfo[i].m_bDestory == true)
			{
				m_listFxEventInfo.Remove(m_listFxEventInfo[i]);
				// Steps back so that the element shifted into slot i is not skipped.
				--i;
			}
		}
	}

	MeshFilter GetMrf(string name)
	{
		if(m_msfs == null)
		{
			return null;
		}
		foreach(MeshFilter m in m_msfs)
		{
			if(m.gameObject.name == name)
			{
				return m;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes only the first event found for the object. That is enough because every new event
	/// passes through here before it is added.
	/// </summary>
	void CheckDelEvnet(MeshFilter mf)
	{
		// 같은 오브젝트에서는 1개만 처리 되어야 하니 여기서 처리한다
		for(int i=0;i<m_listFxEventInfo.Count;++i)
		{
			if(m_listFxEventInfo[i].m_obj == mf.gameObject)
			{
				m_listFxEventInfo.Remove(m_listFxEventInfo[i]);
				return;
			}
		}
	}
	
	public void SetAlpha(string strValue)
	{
		string[] newSpit = strValue.Split(',');
		// The input must split into exactly three parts, an object name and then two numbers, or
		// the call does nothing.
		if(newSpit.Length != 3)
		{
			return;
		}
		
		float alphaStart = 0;
		
		MeshFilter m = GetMrf(newSpit[0]);
		if(m != null)
		{
			CheckDelEvnet(m);
			
			Color[] colors = m.mesh.colors;
			for(int i=0;i<colors.Length;++i)
			{
				Color color = colors[i];
				alphaStart = color.a;
				break;
			}

			FxEventInfo info = new FxEventInfo ();
			info.m_eventType = E_FX_EVENT.ALPHA;

			info.m_fAlphaTarget = Value.GetFloat (ref newSpit [1]);
			info.m_fAlphaSpeed = Value.GetFloat (ref newSpit [2]);
			info.m_fAlphaStart = alphaStart;
			info.m_obj = m.gameObject;
			
			m_listFxEventInfo.Add (info);
		}
	}

	public void SetUvPos(string strValue)
	{
		string[] newSpit = strValue.Split(',');
		if(newSpit.Length != 3)
		{
			return;
		}

		float uvSpeedX = Value.GetFloat (ref newSpit [1]);
		float uvSpeedY = Value.GetFloat (ref newSpit [2]);
		
		MeshFilter m = GetMrf(newSpit[0]);
		if(m != null)
		{
			CheckDelEvnet(m);

			FxEventInfo info = new FxEventInfo ();
			info.m_eventType = E_FX_EVENT.UV;
			info.m_fUvSpeedX = uvSpeedX;
			info.m_fUvSpeedY = uvSpeedY;
			info.m_obj = m.gameObject;
			
			m_listFxEventInfo.Add (info);
		}
	}
}

/*
 * Records the resource paths of a character's animation clips and effect objects in parallel name
 * and path arrays, so they can be reloaded later by name or by position. SetAniCtrl must run
 * before LoadAniClip, and SetFxCtrl before SetFxObjRes or GetFxPath, because they fill the arrays
 * those methods read.
 */
using UnityEngine;

public class CharResPathInfos : MonoBehaviour 
{
	public GameObject m_objTarget;

	public Animation m_aniCtrl;

	public string[] m_pathAniInfos;
	public string[] m_nameAniInfos;

	public string[] m_fxPathInfos;
	public string[] m_fxNameInfos;

	public void SetAniCtrl()
	{
		if (m_aniCtrl == null)
		{
			m_aniCtrl = GetComponent<Animation>();
		}


		int nLength = m_aniCtrl.GetClipCount();

		m_pathAniInfos = new string[nLength];
		m_nameAniInfos = new string[nLength];

		int i = 0;

		// Slot i pairs the resource path and file title of the i-th clip in the Animation's
		// enumeration order.
		foreach (AnimationState state in m_aniCtrl)
		{
			Object objTemp = state.clip;

			m_pathAniInfos[i] = UtilityEx.GetResourcePath(objTemp);
			m_nameAniInfos[i] = UtilityEx.GetFileTitle(objTemp);

			i++;
		}
		
	}

	public void LoadAniClip(Animation _ani, string aniName)
	{
		if(_ani == null)
		{
			return;
		}

		string path = GetPath(aniName);
		
		if(path == string.Empty)
		{
			return;
		}
		
		// A clip already on the target Animation under this name is kept and not loaded again.
		if (_ani.GetClip(aniName) != null)
		{
			return;
		}
		
		AnimationClip newClip = null;
		
		// Outside local mode the asset bundle is tried first. Resources.Load with the recorded
		// path is the fallback when the bundle yields nothing.
		if (!MainGameManager.GetClass().m_bLocalResLoadMode)
		{
			AssetBundleManager.GetClass().LoadObjOut("charani_bundel", aniName, out newClip);
		}
		
		if (newClip == null)
		{
			newClip = Resources.Load(path) as AnimationClip;
		}
		
		if (newClip != null)
		{
			_ani.AddClip(newClip, aniName);
		}
	}

	private string GetPath(string name)
	{
		for(int i=0; i<m_nameAniInfos.Length; i++)
		{
			if(name == m_nameAniInfos[i])
			{
				return m_pathAniInfos[i];
			}
		}

		return string.Empty;
	}

	public void SetFxCtrl()
	{
		if (m_objTarget == null)
		{
			return;
		}

		EffectData[] fxDatas = m_objTarget.GetComponentsInChildren<EffectData>();

		int nLength = fxDatas.Length;

		m_fxPathInfos = new string[nLength];
		m_fxNameInfos = new string[nLength];

		int nLoop = 0;

		for (int i = 0; i < fxDatas.Length; i++)
		{
			EffectData data = fxDatas[i];
			
			Object objValue = data.m_effectObject;

			m_fxPathInfos[nLoop] = UtilityEx.GetResourcePath(objValue);
			m_fxNameInfos[nLoop] = UtilityEx.GetFileTitle(objValue);

			// Each effect keeps its path and loses its direct object reference, which SetFxObjRes
			// later restores from Resources.
			data.m_strFxName = m_fxPathInfos[nLoop];
			data.m_effectObject = null;
			
			nLoop++;
		}

	}

	public void SetFxObjRes()
	{
		if (m_objTarget == null)
		{
			return;
		}

		EffectData[] fxDatas = m_objTarget.GetComponentsInChildren<EffectData>();

		int nLoop = 0;
		
		for (int i = 0; i < fxDatas.Length; i++)
		{
			EffectData data = fxDatas[i];
			
			// Paths are read by position, so the EffectData children must match the order and
			// count that SetFxCtrl saw.
			data.m_effectObject = Resources.Load(m_fxPathInfos[nLoop]);
			
			nLoop++;
		}
	}

	public void ClearFxObj()
	{
		if (m_objTarget == null)
		{
			return;
		}

		EffectData[] fxDatas = m_objTarget.GetComponentsInChildren<EffectData>();
		
		for (int i = 0; i < fxDatas.Length; i++)
		{
			EffectData data = fxDatas[i];
			
			data.m_effectObject = null;
		}

	}

	public string GetFxPath(string name)
	{
		for(int i=0; i<m_fxNameInfos.Length; i++)
		{
			if(name == m_fxNameInfos[i])
			{
				return m_fxPathInfos[i];
			}
		}
		
		return string.Empty;
	}


}

/*
 * Fades the vertex-colour alpha of a target mesh along keyframes while a chosen animation clip
 * plays. Start splits the inspector list into alpha and UV keys by type and sorts each list by
 * normalised time. Each frame, Update takes the clip's position within its current loop and asks
 * GetNowStepValueAlpha for the interpolated alpha. It then writes that alpha into every vertex
 * colour of the MeshFilter in m_msfs whose object name matches m_objTarget.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class FxControllerInfo
{
    public E_FX_CONTROLLER_TYPE m_type;

    /// <summary>
    /// Key time, compared against the clip's position within one loop.
    /// </summary>
    public float m_fNormalTime;

    public float m_fValue1;
    public float m_fValue2;

    public float m_fPrevNormalTime = 0.0f;
}

[RequireComponent(typeof(Animation))]
public class FxController : MonoBehaviour
{
    public GameObject           m_objTarget;
    public List<FxControllerInfo> m_listControllerInfo = new List<FxControllerInfo>();
    public List<FxControllerInfo> m_listControllerInfoAlpha = new List<FxControllerInfo>();
    public List<FxControllerInfo> m_listControllerInfoUv = new List<FxControllerInfo>();
    public Animation            m_ani;
    public AnimationClip        m_eventClip;
    public MeshFilter[]            m_msfs;
    public float                m_fDefaultAlpha = 1.0f;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        foreach (var li in m_listControllerInfo)
        {
            if (li.m_type == E_FX_CONTROLLER_TYPE.ALPHA_RATE)
            {
                m_listControllerInfoAlpha.Add(li);
            }
            if (li.m_type == E_FX_CONTROLLER_TYPE.UV)
            {
                m_listControllerInfoUv.Add(li);
            }
        }

        m_listControllerInfoAlpha.Sort((FxControllerInfo info1, FxControllerInfo info2) =>
        {
            return info1.m_fNormalTime.CompareTo(info2.m_fNormalTime);
        });

        m_listControllerInfoUv.Sort((FxControllerInfo info1, FxControllerInfo info2) =>
        {
            return info1.m_fNormalTime.CompareTo(info2.m_fNormalTime);
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (m_ani.IsPlaying(m_eventClip.name))
        {
            // The modulo keeps looping clips within 0 to 1; a normalised time of 2.25 gives 0.25.
            float fStep = m_ani[m_eventClip.name].normalizedTime % 1.0f;

            if (m_listControllerInfoAlpha.Count > 0)
            {
                float fAlpha = GetNowStepValueAlpha(fStep);

                MeshFilter mrf = GetMrf(m_objTarget.name);

                if (mrf != null)
                {
                    Color[] colors = mrf.mesh.colors;

                    for (int i = 0; i < colors.Length; ++i)
                    {
                        Color color = colors[i];

                        // Mathf.Lerp clamps its factor: at a deltaTime of 0.016 the factor 1.6
                        // becomes 1 and the alpha is set outright, and easing happens only above
                        // 100 frames per second.
                        color.a = Mathf.Lerp(color.a, fAlpha, Time.deltaTime * 100);

                        colors[i] = color;
                    }

                    mrf.mesh.colors = colors;
                }
            }
        }
    }


    private MeshFilter GetMrf(string name)
    {
        foreach (MeshFilter mrf in m_msfs)
        {
            if (mrf.gameObject.name == name)
                return mrf;
        }
        return null;
    }

    /// <summary>
    /// Interpolates linearly between the last key at or before fStep and the key after it. Before
    /// the first key, a virtual key at time 0 holding m_fDefaultAlpha is used. With keys (0.2, 0)
    /// and (0.6, 1), step 0.1 gives Lerp(default, 0, 0.5) and step 0.4 gives 0.5.
    /// </summary>
    private float GetNowStepValueAlpha(float fStep)
    {
        if (m_listControllerInfoAlpha.Count == 0)
        {
            return m_fDefaultAlpha;
        }

        // 스탭을 기준으로 값 어떻게 할껏냐!
        FxControllerInfo prevInfo = null;
        FxControllerInfo nextInfo = null;
        int nIndex = -1;
        for (int i = 0; i < m_listControllerInfoAlpha.Count; ++i)
        {
            FxControllerInfo info = m_listControllerInfoAlpha[i];

            if (info.m_fNormalTime <= fStep)
            {
                prevInfo = info;
                nIndex = i;
            }
        }

        if (prevInfo == null)
        {
            prevInfo = new FxControllerInfo();
            prevInfo.m_fValue1 = m_fDefaultAlpha;
        }

        if (m_listControllerInfoAlpha.Count == 1)
        {
            nextInfo = m_listControllerInfoAlpha[0];
        }
        else if (nIndex + 1 >= m_listControllerInfoAlpha.Count)
        {
            // Past the last key both ends are the same key. The zero-length span divides to
            // infinity, is capped at 1 and yields that key's value; an exact hit takes the
            // both-zero branch below.
            nextInfo = prevInfo;
        }
        else
        {
            nextInfo = m_listControllerInfoAlpha[nIndex + 1];
        }

        float fLerp = 1.0f;
        float fStep1 = fStep - prevInfo.m_fNormalTime;
        float fStep2 = nextInfo.m_fNormalTime - prevInfo.m_fNormalTime;
        if (fStep1 == 0.0f && fStep2 == 0.0f)
        {
            fLerp = 1.0f;
        }
        else
        {
            fLerp = fStep1 / fStep2;
        }
        if (fLerp >= 1.0f)
        {
            fLerp = 1.0f;
        }

        float fValue = Mathf.Lerp(prevInfo.m_fValue1, nextInfo.m_fValue1, fLerp);

        return fValue;
    }
}

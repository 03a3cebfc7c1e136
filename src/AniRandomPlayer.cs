/*
 * Switches a legacy Animation between a base clip and randomly chosen clips. While the base clip
 * plays, Update counts time; after m_fBaseAniStayTime seconds it crossfades to a random entry of
 * m_randomAniInfos. Once that clip's normalized time reaches 1, it goes back to the base clip and
 * the count restarts.
 */
using System;
using UnityEngine;

[Serializable]
public class AniRandomInfo
{
    public string m_strAniName = string.Empty;
    /// <summary>
    /// Written to the clip's AnimationState speed before every crossfade.
    /// </summary>
    public float m_fAniSpeed = 1f;
}

public class AniRandomPlayer : MonoBehaviour
{
    public AniRandomInfo m_baseAniInfo;
    public AniRandomInfo[] m_randomAniInfos;
    public Animation m_ani;
    public bool m_bPlayRandomAni;
    public float m_fBaseAniStayTime = 5f;
    private float m_fNowBaseAniStayTime;
    private AniRandomInfo m_nowAniInfo;

    void OnDestroy()
    {
        m_ani = null;
    }

    private void Start()
    {
        // Looks on this object first, then on its children.
        m_ani = GetComponent<Animation>();

        if (m_ani == null)
        {
            m_ani = GetComponentInChildren<Animation>();
        }
    }

    private void Update()
    {

        if (m_bPlayRandomAni)
        {
            // normalizedTime reaches 1 at the end of one pass of the clip, at whatever speed
            // PlayAni set.
            if (m_ani[m_nowAniInfo.m_strAniName].normalizedTime >= 1f)
            {
                PlayBaseAni();
            }
        }
        else
        {
            m_fNowBaseAniStayTime += Time.deltaTime;

            if (m_fNowBaseAniStayTime >= m_fBaseAniStayTime)
            {
                PlayRandomAni();
            }
        }

       
    }

    public void PlayAni(AniRandomInfo info)
    {
        m_nowAniInfo = info;
        // The speed is set before CrossFade, so the fade-in already runs at the clip's own speed.
        m_ani[m_nowAniInfo.m_strAniName].speed = m_nowAniInfo.m_fAniSpeed;
        m_ani.CrossFade(m_nowAniInfo.m_strAniName, 0.1f);
    }

    public void PlayBaseAni()
    {
        m_fNowBaseAniStayTime = 0f;
        m_bPlayRandomAni = false;
        PlayAni(m_baseAniInfo);
    }

    public void PlayRandomAni()
    {
        // With a null or empty list the flag stays false and the timer stays past its limit, so
        // Update calls this again every frame.
        if (m_randomAniInfos == null)
        {
            return;
        }

        if (m_randomAniInfos.Length == 0)
        {
            return;
        }

        // The int overload of Range excludes the maximum, so the index is 0 to Length-1.
        int ranValue = UnityEngine.Random.Range(0, m_randomAniInfos.Length);
        PlayAni(m_randomAniInfos[ranValue]);
        m_bPlayRandomAni = true;

    }
}

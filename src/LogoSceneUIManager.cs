/*
 * Loads the Title scene in the background while holding back its activation, then parses the text
 * table. Title is let through right away when no sequencer is set, or else when the sequencer
 * finishes playing.
 */
using the_nine_messages_result;
using UnityEngine;
using System.Collections;
using WellFired;
using UnityEngine.SceneManagement;

public class LogoSceneUIManager : MonoBehaviour
{
    private AsyncOperation m_asyncs = null;

    public USSequencer sequence = null;

    void Awake()
    {
        MainGameManager.GetClass();

        Screen.SetResolution(1280, 720, true);
    }

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadResourceAtlas (E_ATLAS_TYPE.LogoAtlas);
	}

    IEnumerator Start()
    {
        yield return StartCoroutine(LoadStart());

        if (sequence != null)
            sequence.transform.SetParent(null);//다음 씬으로 넘어가지 않도록 null 으로 변경

		yield return StartCoroutine(GameDataManager.GetClass().ParserDTTextInfoXML((Resources.Load("Text/ResourcesText_Table") as TextAsset).text));

        if (sequence == null)
        {
            if (m_asyncs != null)
                m_asyncs.allowSceneActivation = true;
            yield break;
        }

        // The handler is set before Play, so activation follows the end of playback.
        sequence.PlaybackFinished = delegate(USSequencer seq)
        {
            if (m_asyncs != null)
                m_asyncs.allowSceneActivation = true;
        };

        sequence.Play();
        yield return null;
    }

    IEnumerator LoadStart()
    {
       	m_asyncs = SceneManager.LoadSceneAsync("Title");
		m_asyncs.allowSceneActivation = false;
		// While activation is held, Unity's load progress stops near 0.9, so waiting for 1.0 would
		// never end.
		while (m_asyncs.progress < 0.89f)
		{
			yield return null;
		}
    }

    ////////////
    void SendStartAppTrackingCode()
    {
    }
}

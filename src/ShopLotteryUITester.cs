/*
 * Test harness for the lottery result popups. It starts loading the data tables, and once they
 * have downloaded it enables two GUI buttons. One plays a single-card result and the other an
 * eleven-card result. The shared coroutine fades, instantiates the matching prefab, and plays the
 * intro animation and sound. After fixed waits it sends SetEnableOpen to the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopLotteryUITester : MonoBehaviour
{
	public ShopOneLotteryResult onePrefab;
	public ShopElevenLotteryResult elevenPrefab;

	public GameObject IntroDirectionObject;
	public the_nine_define.E_CATEGORY_TYPE itemCateogry;
	public int itemOne;
	public List<int> itemEleven;

	public WellFired.USSequencer IntroSoundSequence;

	/// <summary>
	/// Becomes true once, when the download completes, and from then on enables the GUI buttons.
	/// </summary>
	bool ready = false;

	private void Start()
	{
		GameDataManager.GetClass().StartLoadDataTables();
	}

	void Update()
	{
		// The ready check keeps the sound effects from loading again on every frame.
		if (!ready && GameDataManager.GetClass().m_bDownloadComplete)
		{
			MainGameManager.GetClass().m_bLocalResLoadMode = true;
			SoundFXManager.GetClass().LoadFx();
			ready = true;
		}
	}

	void OnGUI()
	{
		// The buttons stay disabled until the data tables are ready.
		GUI.enabled = ready;

		GUILayout.BeginHorizontal();
		{
			if (GUILayout.Button("One", GUILayout.Width(150f), GUILayout.Height(50f)))
			{
				PlayOne(itemCateogry, itemOne);
			}
			if (GUILayout.Button("Eleven", GUILayout.Width(150f), GUILayout.Height(50f)))
			{
				// The eleven-card button always uses CATEGORY_EQUIP, whatever itemCateogry is set
				// to.
				PlayEleven(the_nine_define.E_CATEGORY_TYPE.CATEGORY_EQUIP, itemEleven);
			}
		}
		GUILayout.EndHorizontal();
	}

	void PlayOne(the_nine_define.E_CATEGORY_TYPE category, int tid)
	{
		// A one-element list makes the coroutine choose the one-card prefab.
		StartCoroutine(Coroutine_PlayLotteryDirection( category, new List<int>() { tid }, new List<object>() { new object() } ));
	}

	void PlayEleven(the_nine_define.E_CATEGORY_TYPE category, List<int> tidList)
	{
		// An empty list starts nothing. A list of exactly one item still ends up in the one-card
		// popup.
		if (tidList.Count == 0)
			return;

		// One item object per tid keeps the two lists the same length, which Show indexes in
		// parallel.
		List<object> itemObjectList = new List<object>();
		for (int i = 0; i < tidList.Count; ++i)
			itemObjectList.Add(new object());

		StartCoroutine(Coroutine_PlayLotteryDirection( category, tidList, itemObjectList));
	}


	/// <summary>
	/// Timeline: fade out, wait 0.5 s, fade in and create the popup, play the intro for 3.75 s,
	/// wait 1 s, then enable opening, about 5.25 s in all.
	/// </summary>
	IEnumerator Coroutine_PlayLotteryDirection(the_nine_define.E_CATEGORY_TYPE category, List<int> tidList, List<object> itemObjectList)
	{
		GameObject fadeObject = new GameObject("FadeObject");
		FadeInOutEx fade = fadeObject.AddComponent<FadeInOutEx>();

		fade.fadeSpeed = 2f;
		fade.fadeOnStart = false;
		Texture2D tex = Resources.Load("Textures/Common/blackdot_2", typeof(Texture2D)) as Texture2D;
		fade.fadeOutTexture = tex;

		fade.fadeOut();
		yield return new WaitForSeconds(0.5f);

		fade.fadeIn();
		
		GameObject lotteryObject = null;
		// Exactly one tid selects the one-card prefab; any other count selects the eleven-card
		// prefab.
		if (tidList.Count == 1)
		{
			ShopOneLotteryResult popup = GameObject.Instantiate<ShopOneLotteryResult>( onePrefab);
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localScale = Vector3.one;

			// The popup is given no hide listener.
			popup.Init(null);
			popup.Show(category, tidList[0], itemObjectList[0]);

			lotteryObject = popup.gameObject;
		}
		else
		{
			ShopElevenLotteryResult popup = GameObject.Instantiate<ShopElevenLotteryResult>(elevenPrefab);
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localScale = Vector3.one;

			popup.Init(null);
			popup.Show(category, tidList, itemObjectList);

			lotteryObject = popup.gameObject;
		}

		IntroDirectionObject.SetActive(true);

		Animator directionObjectAnimator = IntroDirectionObject.GetComponentInChildren<Animator>();
		directionObjectAnimator.Play("Get_itemBox");

		if (IntroSoundSequence != null)
		{
			IntroSoundSequence.Stop();
			IntroSoundSequence.Play();
		}

		yield return new WaitForSeconds(3.75f);

		IntroDirectionObject.SetActive(false);
		
		GameObject.Destroy(fadeObject);

		fadeObject = new GameObject("FadeObject");
		fade = fadeObject.AddComponent<FadeInOutEx>();

		tex = Resources.Load("Textures/Common/bg_smallwhite", typeof(Texture2D)) as Texture2D;
		fade.fadeOutTexture = tex;

		yield return new WaitForSeconds(1f);

		GameObject.Destroy(fadeObject);

		// SendMessage reaches SetEnableOpen on either popup type without knowing which one it is,
		// and DontRequireReceiver avoids an error if neither has it.
		lotteryObject.SendMessage("SetEnableOpen", SendMessageOptions.DontRequireReceiver);

		// Clears the sequence flag that Show set.
		KeyListener.GetClass().isPlaySequence = false;
	}
}

/*
 * Shows a level-up banner with the new level, a sound and wing tweens, then fades out and hides.
 * Init must locate the child widgets first, SetAndShow starts the sequence, HideAction fades after
 * hideTime, and Hide resets the tweens for the next showing.
 */
using UnityEngine;

public class LevelUpUIPopup : SystemCommonPopupBase
{
	UILabel _lbl_level;
	GameObject obj_wingL;
	GameObject obj_wingR;
	public float hideTime = 1f;

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.LevelUpUIPopup);
	}
	
	void OnDisable()
	{
		if(UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.LevelUpUIPopup);
		}
		
	}


	/// <summary>
	/// Finds children by fixed names. The other methods assume these lookups succeeded.
	/// </summary>
	public override void Init()
	{
		_lbl_level = transform.FindChild("lbl_level").GetComponent<UILabel>();
		obj_wingL = transform.FindChild("spr_wing_l").gameObject;
		obj_wingR = transform.FindChild("spr_wing_r").gameObject;
	}

	public void SetAndShow(int level)
	{
		Show ();

		SoundFXManager.GetClass().PlayFx(55003,true,false);
		// Alpha is reset because an earlier fade may have left the panel transparent.
		gameObject.GetComponent<UIPanel>().alpha = 1f;
		_lbl_level.text = string.Format ("{0}",level);
		SpringAction();
		// Runs HideAction after hideTime seconds, starting the 0.5-second fade.
		Invoke("HideAction",hideTime);
	}

	public override void Hide()
	{
		base.Hide();

		obj_wingL.GetComponentInChildren<TweenScale>().ResetToBeginning();
		obj_wingL.GetComponent<TweenRotation>().ResetToBeginning();
		obj_wingR.GetComponentInChildren<TweenScale>().ResetToBeginning();
		obj_wingR.GetComponent<TweenRotation>().ResetToBeginning();				
		if(gameObject.GetComponent<TweenAlpha>() != null)
			Destroy( gameObject.GetComponent<TweenAlpha>());
	}


	void SpringAction()
	{
		obj_wingL.GetComponentInChildren<TweenScale>().PlayForward();
		obj_wingL.GetComponent<TweenRotation>().PlayForward();
		obj_wingR.GetComponentInChildren<TweenScale>().PlayForward();
		obj_wingR.GetComponent<TweenRotation>().PlayForward();			
		obj_wingL.SetActive(true);
		obj_wingR.SetActive(true);
	}

	void HideAction()
	{
		TweenAlpha tween;
		// Any existing fade component is replaced with a new one, so every hide starts from alpha
		// 1.
		if(gameObject.GetComponent<TweenAlpha>() == null)
		{
			tween = gameObject.AddComponent<TweenAlpha>();
		}
		else
		{
			Destroy(gameObject.GetComponent<TweenAlpha>());
			tween = gameObject.AddComponent<TweenAlpha>();
		}
		tween.from = 1f;
		tween.to = 0f;
		tween.duration = 0.5f;
		tween.ResetToBeginning();

		Invoke ("Hide", 0.5f);
	}
	
}

/*
 * Displays one friend entry (icon, level, name, and optional guild, logout time, rebirth and
 * combat power labels) and reports clicks to whichever of two callbacks is set. SetMember fills
 * the labels and wires the attached CButton to OnBtnSelect. ShowYesNoData switches between the
 * filled and empty views with a horizontal scale tween on the icon, and SetSelectMark toggles the
 * selection sprite and replays a fade. The character icon atlas is loaded on enable and unloaded
 * on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;	
using System;

public class MemberInfoSlot : MonoBehaviour 
{
	public UISprite spr_selectMark;
	public UISprite spr_selectMark_disapear;
	public UISprite spr_icon;
	public SelectLightMove light_mover;

	public GameObject obj_yesData;
	public GameObject obj_noData;

	public UILabel lbl_name;
	public UILabel lbl_lv;
	public UILabel lbl_guild;
	public UILabel lbl_lastLogout;
	public UILabel lbl_combat_power;
	public UILabel lbl_rebirth_count;

	public AnimationCurve m_curv;

	public DeleFuncObject m_funcSelectWithInvenItemInfo;
	public Action<MemberInfoSlot> m_funSelectWithSlot;
	public string uId = string.Empty;


	/// <summary>
	/// Holds the friend record from SetMember, which is passed to m_funcSelectWithInvenItemInfo on
	/// click.
	/// </summary>
	private object m_friend_obj;

	public bool isSmallUI = false;

	private CButton m_btn;

	void OnDisable () {
		if(spr_selectMark != null) {spr_selectMark.gameObject.SetActive (false); }

		if (UIAtlasManager.Instance != null) {
			UIAtlasManager.Instance.UnLoadUIAtlasMat (E_ATLAS_TYPE.CharacterIconAtlas);
		}
	}

	void OnEnable () {
		UIAtlasManager.Instance.LoadUIAtlasMat (E_ATLAS_TYPE.CharacterIconAtlas, false);		
	}

	public void SetMember(the_nine_messages_game_friend.PbufFriendInfo friendInfo)
	{
		// The button is looked up only here, so OnBtnSelect is wired only after SetMember runs on
		// an object that carries a CButton.
		if(base.gameObject.GetComponent<CButton>() != null)
		{
			m_btn = base.gameObject.GetComponent<CButton>();
		}

		uId = friendInfo.account_uid;
		m_friend_obj = friendInfo;
		DTCharacterInfo dt = GameDataManager.GetClass().GetDTCharacterInfo(friendInfo.tid);
		
		UtilityEx.SetAtlasAndSpr(dt.nIconAtlasResTid, spr_icon, dt.strIconName02, false);
		
		lbl_lv.text = "LV "+friendInfo.level;
		lbl_name.text = friendInfo.name;
		
		if(lbl_lastLogout != null)
		{
			lbl_lastLogout.text = CovertTicksToDateTime(friendInfo.last_logout);
		}
		
		if(lbl_guild != null)
		{
			if(friendInfo.guild != string.Empty)
			{
				lbl_guild.text = friendInfo.guild;
			}else
			{
				lbl_guild.text = GameDataManager.GetClass().GetStaticText(30000727) + friendInfo.guild;
			}
		}
		
		if(lbl_rebirth_count != null)
		{
			lbl_rebirth_count.text  = GameDataManager.GetClass().GetStaticText(30000729)+friendInfo.rebirth_count;
		}
		
		if(lbl_combat_power != null)
		{
			lbl_combat_power.text = GameDataManager.GetClass().GetStaticText(30000728) +  UtilityEx.SetCountComma(friendInfo.combat_power);
		}

		if(m_btn != null)
		{
			m_btn.m_btnFun = new DeleFuncBtn(OnBtnSelect);

		}
	}



	public void SetSelectMark(bool b) 
	{
		spr_selectMark.gameObject.SetActive (b); 

		// Only turning the mark on restarts the fade on the second sprite; turning it off just
		// hides the mark.
		if(b == true)
		{
			TweenAlpha tweenAlpha = spr_selectMark_disapear.gameObject.GetComponent<TweenAlpha>();
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
	}

	public void ShowYesNoData(bool b, bool needAction = true)
	{
		TweenScale tween;

		// Any existing scale tween on the icon is destroyed and a new one added, so repeated calls
		// never stack tweens.
		if (spr_icon.gameObject.GetComponent<TweenScale>() == null) 
		{
		  tween = spr_icon.gameObject.AddComponent<TweenScale> ();
		} 
		else
		{
			Destroy(spr_icon.gameObject.GetComponent<TweenScale>());
			tween = spr_icon.gameObject.AddComponent<TweenScale> ();
		}

		if(b == true)
		{
		    obj_noData.SetActive(false);
		    obj_yesData.SetActive(true);

			// Only the x scale animates, from 0 to 0.69 over 0.15 seconds, so the icon widens into
			// view. When it ends, the tween is removed and the light sweep plays.
			tween.from = new Vector3 (0, 0.69f, 1);
			tween.to = new Vector3 (0.69f, 0.69f, 1);
			tween.animationCurve = m_curv;
			tween.duration = 0.15f;

			tween.SetOnFinished( delegate () {
				Destroy (tween);
				light_mover.LightMoveAction ();
			});

		}else{
			if(needAction)
			{
				tween.from = new Vector3 (0.69f, 0.69f, 1);
				tween.to = new Vector3 (0f, 0.69f, 1);
				tween.duration = 0.15f;

				tween.SetOnFinished( delegate {
					Destroy (tween);
				});

			}else
			{
				// With no animation the views switch at once. This removes a scale tween from the
				// slot's own object, not the icon's.
				if( this.gameObject.GetComponent<TweenScale>() )
				{
					Destroy (this.gameObject.GetComponent<TweenScale> ());
				}

				obj_noData.SetActive(true);
				obj_yesData.SetActive(false);
			}
		}

		// Runs in every branch. After 0.15 seconds of real time, matching the tween, it sets the
		// final view, so the correct panel ends up shown even on the animated paths.
		StartCoroutine (CloseNOYesData(b));
	
	}

	IEnumerator CloseNOYesData(bool b)
	{
		yield return new WaitForSecondsRealtime(0.15f);


		if(b == true)
		  { 
			obj_noData.SetActive(false);
			obj_yesData.SetActive(true);
		  }
		else
		  {
			obj_noData.SetActive(true);
			obj_yesData.SetActive(false);
		  }

		yield return null;
	}

	/// <summary>
	/// The value is read as seconds since 1970-01-01 UTC converted to local time, despite the name. A
	/// value of 0 shows a fixed text instead.
	/// </summary>
	string CovertTicksToDateTime(long lticks)
	{
		if(lticks == 0)
		{
			return GameDataManager.GetClass().GetStaticText(30000730);
		}
		
		DateTime InvDate = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc).AddSeconds(lticks).ToLocalTime();
		// Days, hours and minutes are taken as absolute values, so a future time reads like a past
		// one. For a logout 3 hours 20 minutes ago, days is 0, so the hour text is formatted with
		// 3 and 20; at 40 minutes ago only the minute text is used.
		int diff_d = Mathf.Abs((InvDate-DateTime.Now).Days);
		
		if(diff_d > 0)
		{
			return diff_d + GameDataManager.GetClass().GetStaticText(30000731);
		}else{
			int diff_h = Mathf.Abs((InvDate-DateTime.Now).Hours);
			int diff_m = Mathf.Abs((InvDate-DateTime.Now).Minutes);
			
			if(diff_h > 0)
			{
				return string.Format(GameDataManager.GetClass().GetStaticText(30000732), diff_h,diff_m);
			}else{
				return diff_m + GameDataManager.GetClass().GetStaticText(30000733);
			}
		}
		
	}

	public void OnBtnSelect()
	{
		if(m_funcSelectWithInvenItemInfo != null)
		{
			m_funcSelectWithInvenItemInfo(m_friend_obj);
		}

		if(m_funSelectWithSlot != null)
		{
			m_funSelectWithSlot(this);
		}
	}
}

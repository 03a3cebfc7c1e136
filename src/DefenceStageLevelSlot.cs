/*
 * Fills one defence stage level slot from its stage info. DataInit looks up the clear reward by
 * nStageRewardTid. It puts each non-empty reward item, in order, into the next reward icon through
 * ItemCategory. It also wires the button and shows the background and label for stagelevel. The
 * mark sprites are toggled separately by SelectIconShow and SelectIconHide, and a click passes
 * stagelevel to _stageIdCallBack.
 */
using UnityEngine;
using System;


public class DefenceStageLevelSlot : MonoBehaviour {
	public UISprite[] spr_mark = new UISprite[5];
	public UISprite[] spr_bg = new UISprite[5];
	public UILabel[] lbl_stage_lv = new UILabel[5];

	public CButton btn_icon;
	public RewardIcon[] slot_reward = new RewardIcon[3];
	/// <summary>
	/// Optional listener given stagelevel on click; it is left unset unless another component
	/// assigns it.
	/// </summary>
	public Action<int> _stageIdCallBack;
	/// <summary>
	/// Must be set before DataInit, because SetLevelBG and OnButtonClick read it.
	/// </summary>
	public int stagelevel;

	public void DataInit(DTDefenseStageInfo dtStageInfo){
		DTStageClearReward tDTStageClearReward = GameDataManager.GetClass ().GetDTStageClearReward (dtStageInfo.nStageRewardTid);
		
		
		// j packs rewards with no gaps: for items [Equip, None, Jewel], Equip goes to slot 0 and
		// Jewel to slot 1.
		int j = 0;
		for (int i = 0; i < tDTStageClearReward.m_arrRewardItem.Length; i++) {
			if(tDTStageClearReward.m_arrRewardItem[i].m_CategoryType != the_nine_define.itemCategory.E_IC_NONE){
				ItemCategory(j,(int)tDTStageClearReward.m_arrRewardItem[i].m_CategoryType, tDTStageClearReward.m_arrRewardItem[i].RewardItemTid);
				j++;			
			}
		}
		btn_icon.m_btnFun = OnButtonClick;
		SetLevelBG(stagelevel);
	}

	private void SetLevelBG(int level){
		for(int i = 0; i < spr_bg.Length; ++i){
			// Only the index equal to the stagelevel field stays visible, so a stagelevel outside
			// the array range hides every background and label.
			if(i == stagelevel){
				spr_bg[i].gameObject.SetActive(true);
				lbl_stage_lv[i].gameObject.SetActive(true);



			}else{
				spr_bg[i].gameObject.SetActive(false);
				lbl_stage_lv[i].gameObject.SetActive(false);
			}
		}
	}

	public void SelectIconShow(int level){
		for(int i = 0; i < spr_mark.Length; ++i){
			// Exactly one mark stays visible, at index level; any other level hides them all.
			if(i == level){
				spr_mark[i].gameObject.SetActive(true);
			}else{
				spr_mark[i].gameObject.SetActive(false);
			}
		}
	}

	public void SelectIconHide(){
		for(int i = 0; i < spr_mark.Length; ++i){
			spr_mark[i].gameObject.SetActive(false);

		}
	}

	public void OnButtonClick(){
		// Nothing happens when no callback is assigned.
		if(_stageIdCallBack != null){
			_stageIdCallBack(stagelevel);
		}
	}

	void ItemCategory (int i, int type, int tId)
	{
		// Categories other than these four leave the slot unchanged, but j has still moved past
		// it.
		switch (type) {
		case 3: //EquipItem
			DTEquipItemInfo tDTEquipItemInfo = GameDataManager.GetClass ().GetDTEquipItemInfo (tId);
			slot_reward [i].SetEquipItemInfo (tDTEquipItemInfo);
			break;
		case 4: //Jewel
			DTJewelInfo tDTJewelInfo = GameDataManager.GetClass ().GetDTJewelInfo (tId);
			slot_reward [i].SetJewelIcon (tDTJewelInfo);
			break;
		case 5: //Consume
			DTConsumeItemInfo tDTConsumeItemInfo = GameDataManager.GetClass ().GetDTConsumeItemInfo (tId);
			
			slot_reward [i].SetConsumeItemIcon (tDTConsumeItemInfo);
			break;
		case 8: //SkillBook
			DTSkillbookInfo dtSkillInfo = GameDataManager.GetClass().GetDTSkillBookInfo(tId);
			slot_reward[i].SetSkillBookIcon(dtSkillInfo);
			break;
		default:
			break;
		}
	}
}

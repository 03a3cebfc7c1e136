/*
 * Builds a scrollable list of reward slots for one stage type, with one slot per stage after the
 * first, and keeps one stage marked as selected. ResetData must run first: DelAllItem refills the
 * stage ids and their reward lists and sets the count, then InitViewData gives them to the
 * draggable panel, whose item callback fills each slot. It then selects the first stage, which
 * notifies _stageIdCallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiRaidRewardBojuScrollView : MonoBehaviour 
{
	public System.Action<int> _stageIdCallback = null;
	public UIDraggablePanel2 m_draggablePanel;

	#region Declare Values 
	private int bojuType;
	private int nListCount = 0;

	private int select_stage_Id;

	private List<int> list_StageTid = new List<int>();
	private List<RewardBojuSlot> list_dg_slot = new List<RewardBojuSlot>();
	private Dictionary<int, List<DTJewelInfo>> m_list_stagelvReward = new Dictionary<int, List<DTJewelInfo>>();

	#endregion

	/// <summary>
	/// The order matters, because DelAllItem computes nListCount and InitViewData reads it.
	/// </summary>
	public void ResetData(int boju_type){

		bojuType = boju_type;
		
		DelAllItem();
		InitViewData();
	}

	public void DelAllItem()
	{
		List<DTAiPartyRaidStageInfo> dglist = PartyRaidController.GetClass().list_stageInfo[bojuType];

		m_list_stagelvReward.Clear();
		list_StageTid.Clear();
		list_dg_slot.Clear();

		// The loop starts at 1, so the entry at index 0 is never shown: a list of 5 stages gives 4
		// slots. Reward ids that have no jewel info are left out of that stage's list.
		for(int i =1; i < dglist.Count; i++)
		{
			DTStageClearReward dt =  GameDataManager.GetClass().GetDTStageClearReward(dglist[i].nClearRewardTableTid);
			List<DTJewelInfo> list_dgreward = new List<DTJewelInfo>();

			for(int k = 0; k < dt.m_arrRewardItem.Length; k++)
			{
				DTJewelInfo dgReward = GameDataManager.GetClass().GetDTJewelInfo(dt.m_arrRewardItem[k].RewardItemTid);

				if(dgReward != null)
					list_dgreward.Add(dgReward);
				else
					continue;
			}

			list_StageTid.Add(dglist[i].nTid);
			m_list_stagelvReward.Add(dglist[i].nTid, list_dgreward);
		}

		m_draggablePanel.RemoveAll();

		// An empty stage list gives -1, and InitViewData treats that as nothing to show.
		nListCount = dglist.Count-1 ;
	}

	void InitViewData()
	{
		if(nListCount > 0)
		{
			m_draggablePanel.Init(nListCount, delegate(UIListItem item, int index) {
				RewardBojuSlot slot = item.Target.GetComponent<RewardBojuSlot>();
				slot.DataInit(list_StageTid[index], m_list_stagelvReward[list_StageTid[index]]);
				
				slot._stageIdCallBack = OnSelectStage;
				bool b = select_stage_Id == list_StageTid[index];
				slot.SetMarkIcon(b);
				
				list_dg_slot.Add(slot);				
				
			}, true);
			
			OnSelectStage(list_StageTid[0]);
		}
	}


	void OnSelectStage(int stageTid)
	{
		if(_stageIdCallback != null) {
			_stageIdCallback(stageTid);
		}
		
		select_stage_Id = stageTid;

		for(int i = 0; i < list_StageTid.Count; i++)
		{
			if(list_StageTid[i] == select_stage_Id)
			{
				list_dg_slot[i].SetMarkIcon(true);
			}
			else
			{
				list_dg_slot[i].SetMarkIcon(false);
			}
		}
	}


}

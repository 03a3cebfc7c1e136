/*
 * Shows equipment rewards in a popup. Init fills up to four PopupEquipLearn slots from a list of
 * PbufEquipItem and lays them out by count. RemoveAndRefreshResultItem can later narrow that list
 * to items that beat what the selected character wears. Update watches the selected character's
 * WIN motion and, from step 1 on, calls ResultItemPopupActive, which shows the background and
 * starts a coroutine that reveals the slots one by one. result_ItemCount links these steps: it
 * sets the layout, which slots show and whether the popup opens at all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

public class ResultItemController : MonoBehaviour
{
    /// <summary>
    /// 장비 결과창 팝업
    /// </summary>
    public PopupEquipLearn[]		resultItem;
    public GameObject				result_item_bg;		//팝업의 배경

    private List<PbufEquipItem>     resultEquipItemList = new List<PbufEquipItem>();
    private UILabel					lbl_result_item_bg;	//배경 옆 문구
    private UILabel					lbl_equipItemName;  //장착한 아이템 이름

	/// <summary>
	/// Number of slots in use; set by Init and RemoveAndRefreshResultItem, read by the layout, the
	/// reveal coroutine and ResultItemPopupActive.
	/// </summary>
	private int result_ItemCount;

	//해당 팝업에 아이템이 1~4개 올 수 있어 
	//Item 개수에 따때 x축 기준 좌표를 정해놓음.
	//1개일 때는 중앙, 2개일때는 2개로 나누고, 3개일때는 3개, 4개일때는 4개.
	private int[] popup_Item_localposX_4 = new int[4]{-564, -464, -364, -264};
	/// <summary>
	/// Columns are 100 apart, and each set is shifted so the row stays centred on -416, the lone
	/// item's x.
	/// </summary>
	private int[] popup_Item_localposX_3 = new int[3]{-516, -416, -316};
	private int[] popup_Item_localposX_2 = new int[2]{-464, -364};
	private int popup_Item_localposX_1 = -416;
	
	//장비 장착의 경우
    public WellFired.USSequencer sqe_equipItem;		//시퀀서



    /// <summary>
    /// Stays true once set, so Update's repeated calls open the popup and start the coroutine only
    /// once per instance.
    /// </summary>
    private bool                    once;			//팝업은 한 번만 열려야함.

    public void Init( List<PbufEquipItem> item )
    {
        // 결과 전리품 아이템 생성
        resultEquipItemList = item;

        lbl_result_item_bg  = this.transform.FindChild( "result_item_bg/Label" ).GetComponent< UILabel >();
        lbl_result_item_bg.text = GameDataManager.GetClass().GetText( 29042 );
        lbl_equipItemName	= this.transform.FindChild( "reward_recieved_panel/control_panel/Label" ).GetComponent< UILabel >();
        // Slots are indexed straight by item position, so the count must not exceed
        // resultItem.Length.
        result_ItemCount = item.Count;

		SetItemPopupPosition(result_ItemCount);

        for ( int i = 0; i < result_ItemCount; ++i )
        {
            resultItem[ i ].Init();
            resultItem[ i ].SetIcon( E_CATEGORY_TYPE.EQUIPITEM, item[ i ].tid );
            resultItem[ i ]._itemUid = item[ i ].uid;
        }

		//장비 장착 시퀀서
        if(sqe_equipItem != null)
        {
            // Detaching keeps the sequencer's world position but frees it from its parent's
            // transform.
            sqe_equipItem.transform.SetParent(null);		//PopupEquipLearn에 넣고 로컬 좌표를 맞추니 제대로 실행되지 않아 따로 뺴놈
        }
    }

    void OnEnable()
    {
        // UI아틀라스 Load
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.DefencePopupAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.LoginEffectAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas, false);
    }

    /// <summary>
    /// Instance is checked here because the manager may already be gone when this object is
    /// disabled.
    /// </summary>
    void OnDisable()
    {
        // UI아틀라스 UnLoad
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.DefencePopupAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.LoginEffectAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
        }
    }

    /// <summary>
    /// Keeps an item only if the character wears nothing of that equip type or the item's combat
    /// power is strictly higher; equal power drops it. Example: three rewards where one is weaker
    /// than the worn piece leaves two, placed at x -464 and -364.
    /// </summary>
    public void RemoveAndRefreshResultItem()
    {
        //보상으로 나온 장비가 캐릭터가 착용한 장비보다 전투력이 높거나, 해당 아이템을 미착용했을 때만 등장 시켜서 다시 칸수를 처리함.
        //이를 위해 리프레쉬하는 것.
        List<PbufEquipItem> newEquipItemList = new List<PbufEquipItem>();

        PbufCharacter mySelectedCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        PbufAccountInven myEquipInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        for (int i = 0; i < resultEquipItemList.Count; i++)
        {
            DTEquipItemInfo clickedEquipData = GameDataManager.GetClass().GetDTEquipItemInfo(resultEquipItemList[i].tid);

            PbufEquipItem dummyEquipItem;
            dummyEquipItem = myEquipInven.GetEquipItem(mySelectedCharacter.class_type, clickedEquipData.m_equipType, mySelectedCharacter);

            float dummyEquipItemPower = 0;
            float clickedEquipItemPower = resultEquipItemList[i].GetEquipItemCombatPower(myEquipInven);

            //장착중인 아이템의 전투력이랑 비교.
            if (dummyEquipItem != null)
            {
                dummyEquipItemPower = dummyEquipItem.GetEquipItemCombatPower(myEquipInven);
                if (clickedEquipItemPower > dummyEquipItemPower)
                {
                    newEquipItemList.Add(resultEquipItemList[i]);
                }
            }
            else 
            {
                newEquipItemList.Add(resultEquipItemList[i]);
            }
        }

        result_ItemCount = newEquipItemList.Count;

        // With zero left, only the background is hidden; result_ItemCount 0 also stops
        // ResultItemPopupActive from opening it later.
        if (result_ItemCount == 0)
            result_item_bg.SetActive(false);
        else
        {
            SetItemPopupPosition(result_ItemCount);

            for (int i = 0; i < resultItem.Length; i++)
            {
                if (i < result_ItemCount)
                    resultItem[i].gameObject.SetActive(true);
                else
                    resultItem[i].gameObject.SetActive(false);
            }

            // Unlike Init, slots are not re-initialised here; only icon and uid are replaced.
            for (int i = 0; i < result_ItemCount; ++i)
            {
                resultItem[i].SetIcon(E_CATEGORY_TYPE.EQUIPITEM, newEquipItemList[i].tid);
                resultItem[i]._itemUid = newEquipItemList[i].uid;
            }
        }
    }

    void HideBG()
    {

    }

	/// <summary>
	/// Only x changes; y keeps its value. Counts outside 1 to 4 leave every position as it is.
	/// </summary>
	private void SetItemPopupPosition(int count)
	{	//아이템 개수에 따라 위치 조절
		switch (count)
		{
			case 1:
				resultItem[0].transform.localPosition = new Vector2(popup_Item_localposX_1, resultItem[0].transform.localPosition.y);
				break;

			case 2:
				for (int i = 0; i < count; i++)
				{
					resultItem[i].transform.localPosition = new Vector2(popup_Item_localposX_2[i], resultItem[i].transform.localPosition.y);
				}
				break;

			case 3:
				for (int i = 0; i < count; i++)
				{
					resultItem[i].transform.localPosition = new Vector2(popup_Item_localposX_3[i], resultItem[i].transform.localPosition.y);
				}
				break;

			case 4:
				for (int i = 0; i < count; i++)
				{
					resultItem[i].transform.localPosition = new Vector2(popup_Item_localposX_4[i], resultItem[i].transform.localPosition.y);
				}
				break;
		}
	}

	/// <summary>
	/// Has no effect before Init sets a count, or after a refresh that left no items.
	/// </summary>
	public void ResultItemPopupActive()
	{
		if(once == false && result_ItemCount != 0)
		{
			once = true;

			result_item_bg.SetActive(true);
			StartCoroutine("CreateItemObject");
		}
	}

	/// <summary>
	/// Waits 0.1 seconds, then shows each used slot and plays its appear sequence, 0.1 seconds
	/// apart; unused slots are turned off without a wait.
	/// </summary>
	IEnumerator CreateItemObject()
	{
		yield return new WaitForSeconds( 0.1f);

		for(int i =0; i < resultItem.Length; ++i)
			{               
			if(i < result_ItemCount) //주어진 아이템 이미지들만큼 생성
				{
					//장비 장착용 시퀀서 실행시킴
					resultItem[i].gameObject.SetActive(true);
					resultItem[i].StartAppearItemSequence();
					yield return new WaitForSeconds( 0.1f);
				}
			else //안주어진 아이템 이미지는 액티브 없앰
				{ 
					resultItem[i].gameObject.SetActive(false);
				}
			}
	}

    public void SetEquipItemName(string equipItemName)
    {
        string attatchEquipItemTxt = GameDataManager.GetClass().GetText(29267);
        // The text fetched by id is used as a format pattern, with the item name filling
        // placeholder {0}.
        string attatchItemMsg = string.Format(attatchEquipItemTxt, equipItemName);

        lbl_equipItemName.text = attatchItemMsg;
    }

    public void EquipSequencer()
    {
        if(sqe_equipItem != null)
        {
            // Stop before Play makes a second call restart the sequence from the beginning.
            sqe_equipItem.Stop();
            sqe_equipItem.Play();
        }
    }

    void Update()
    {
        if (CharacterManager.GetClass().m_NowSelectChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.WIN)
        {
            // The popup waits for step 1 or later of the win motion rather than its first frame.
            if (CharacterManager.GetClass().m_NowSelectChar.m_nowMotionStateInfo.m_nNowStep >= 1)
            {
                ResultItemPopupActive();
            }
        }
    }
}

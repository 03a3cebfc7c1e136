/*
 * Shows up to six ability rows for one equipment item and, for a level-up preview, the value each
 * ability would have at a higher level. Init must run first because it fills the label lists that
 * every other method indexes. SetBaseInfo writes the base-level values, and SetLevelUpValue
 * compares the preview values against those written labels, so it should follow SetBaseInfo for
 * the same item.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game_item;

public class EquipItemAbilityControl : MonoBehaviour {
	/// <summary>
	/// Number of rows, where row i is looked up under the child named panel_ability_i.
	/// </summary>
	const int CONTROL_COUNT = 6;

	List<UILabel> _lblAbilityNames = new List<UILabel>();
	List<UILabel> _lblAbilityValues = new List<UILabel>();
	List<UILabel> _lblAbilityUpValues = new List<UILabel>();
	List<UISprite> _sprAbilityUpExpresssions = new List<UISprite>();

	int _itemTid;
	int _baseLevel;


	// Use this for initialization
	public void Init ()
	{
		for (int i=0; i<CONTROL_COUNT; i++)
		{
			_lblAbilityNames.Add(transform.FindChild(string.Format("panel_ability_{0}/lbl_ability_name", i)).GetComponent< UILabel>());
			_lblAbilityValues.Add(transform.FindChild(string.Format("panel_ability_{0}/lbl_ability_value", i)).GetComponent< UILabel>());
			_lblAbilityUpValues.Add(transform.FindChild(string.Format("panel_ability_{0}/lbl_ability_up_value", i)).GetComponent< UILabel>());
			_sprAbilityUpExpresssions.Add(transform.FindChild(string.Format("panel_ability_{0}/spr_ability_up", i)).GetComponent< UISprite>());
		}
	}

	public void SetItemInfo(int itemTid)
	{
		_itemTid = itemTid;
		// Re-renders with the level last passed to SetBaseInfo, or 0 if none has been passed yet.
		SetBaseInfo(_baseLevel);
		
	}

	public void SetBaseInfo(int level)
	{
		_baseLevel = level;
		
		DTEquipItemInfo dt = GameDataManager.GetClass().GetDTEquipItemInfo(_itemTid);
		// Passes level - 1 for the ability list, and rows past the list's length are blanked.
		List< KeyValuePair<string, string> > equipAbilities = dt.RepresentAbilities(_baseLevel-1);
		for (int i=0; i<CONTROL_COUNT; i++)
		{
			if (i < equipAbilities.Count)
			{
				KeyValuePair<string, string> pair = equipAbilities[i];
				
				_lblAbilityNames[i].text = pair.Key;
				_lblAbilityValues[i].text = pair.Value;
			}
			else
			{
				_lblAbilityNames[i].text = string.Empty;
				_lblAbilityValues[i].text = string.Empty;
			}
			
			// Hides the arrow and clears the up text, but leaves the up label itself active.
			_sprAbilityUpExpresssions[i].gameObject.SetActive(false);
			_lblAbilityUpValues[i].text = string.Empty;
		}
	}

	public void SetLevelUpValue(int level)
	{
		DTEquipItemInfo dt = GameDataManager.GetClass().GetDTEquipItemInfo(_itemTid);
		List< KeyValuePair<string, string> > equipAbilities = dt.RepresentAbilities(level-1);
		
		for (int i=0; i<CONTROL_COUNT; i++)
		{
			// A preview level at or below the base level hides every up indicator.
			if (level > _baseLevel)
			{
				if (i < equipAbilities.Count)
				{
					KeyValuePair<string, string> pair = equipAbilities[i];
					
					// A preview of "0", "0%" or text equal to the base label shows nothing, so
					// "120" against "120" stays hidden while "135" against "120" shows 135 with
					// the arrow.
					if( pair.Value == "0" || pair.Value == "0%" || pair.Value.CompareTo(_lblAbilityValues[i].text) == 0 )
					{
						_sprAbilityUpExpresssions[i].gameObject.SetActive(false);
						_lblAbilityUpValues[i].gameObject.SetActive(false);
						_lblAbilityUpValues[i].text = string.Empty;
					}
					else
					{
						_sprAbilityUpExpresssions[i].gameObject.SetActive(true);
						_lblAbilityUpValues[i].gameObject.SetActive(true);
						_lblAbilityUpValues[i].text = pair.Value;
					}
				}
				else
				{
					_sprAbilityUpExpresssions[i].gameObject.SetActive(false);
					_lblAbilityUpValues[i].gameObject.SetActive(false);
					_lblAbilityUpValues[i].text = string.Empty;
				}
			}
			else
			{
				_sprAbilityUpExpresssions[i].gameObject.SetActive(false);
				_lblAbilityUpValues[i].gameObject.SetActive(false);
				_lblAbilityUpValues[i].text = string.Empty;
			}
		}
	}
}

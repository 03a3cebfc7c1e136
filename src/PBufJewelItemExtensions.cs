/*
 * Sums one ability type over a jewel's main option and its random options; the equipment stat
 * getters add this value for each socketed jewel.
 */
using UnityEngine;
using the_nine_messages_game_item;

public static class PBufJewelItemExtensions 
{
    //세공석 개별 스텟 리턴
    public static float GetJewelAbility(this PbufJewelItem jewelItem, the_nine_define.E_ABILITY_TYPE abilityType)
    {
        float result = 0;

        // An option counts only when option_type is 1 and option_type_value equals the enum's
        // integer value; a jewel with no match returns 0.
        if (jewelItem.main_option.option_type == 1 && jewelItem.main_option.option_type_value == (int)abilityType)
        {
            result += jewelItem.main_option.option_ablility_value;
        }

        for (int j = 0; j < jewelItem.random_option.Count; j++)
        {
            PbufItemOpt itemOpt = jewelItem.random_option[j];
            if (itemOpt.option_type == 1 && itemOpt.option_type_value == (int)abilityType)
            {
                result += itemOpt.option_ablility_value;
            }
        }

        return result;
    }
}

/*
 * Parses buff CSV rows, skipping the header, into DTBuffInfo objects keyed by tid, and returns
 * them by tid lookup.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using the_nine_define;

public partial class GameDataManager : MonoBehaviour
{
    private Dictionary<int, DTBuffInfo> m_dicBufferInfo = new Dictionary<int, DTBuffInfo>();

    public void ParserDTBuffInfo(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);

        // 첫줄 스킵
        string lineText = reader.ReadLine();
        while ((lineText = reader.ReadLine()) != null)
        {
            var vecText = lineText.Split(',');
            DTBuffInfo newInfo = new DTBuffInfo();

            // Columns sit at fixed positions 0–21. A shorter row throws IndexOutOfRangeException.
            newInfo._nTid = Value.GetInt(ref vecText[0]);
            newInfo._nTidForName = Value.GetInt(ref vecText[1], true);
            newInfo.m_buffApplyTarget = (E_SKILL_APPLY_TARGET_TYPE)int.Parse(vecText[2]);
            newInfo.m_ccTokenType = (E_CC_TOKEN_TYPE)int.Parse(vecText[3]);
            newInfo._fCcTokenDuration = Base64.SecureFloat(Value.GetFloat(ref vecText[4]));
            newInfo._nCcTokenBuffTick = Value.GetInt(ref vecText[5], true);
            newInfo._nCcTokenValue = Value.GetInt(ref vecText[6], true);
            newInfo._fCcTokenValue1 = Base64.SecureFloat(Value.GetFloat(ref vecText[7]));
            newInfo._fCcTokenValue2 = Base64.SecureFloat(Value.GetFloat(ref vecText[8]));

            newInfo.m_abilityTypes = new E_ABILITY_TYPE[3];
            newInfo._fAbilityDurations = new string[3];
            newInfo._fAbilityValues = new string[3];

            // Three ability triples (type, duration, value) start at column 9. For example, i=1
            // reads columns 12, 13 and 14. Durations and values are stored as the strings returned
            // by Base64.SecureFloat.
            for (int i = 0; i < 3; i++)
            {
                newInfo.m_abilityTypes[i] = (E_ABILITY_TYPE)int.Parse(vecText[9 + (3 * i)]);
                newInfo._fAbilityDurations[i] = Base64.SecureFloat(Value.GetFloat(ref vecText[9 + (3 * i) + 1]));
                newInfo._fAbilityValues[i] = Base64.SecureFloat(Value.GetFloat(ref vecText[9 + (3 * i) + 2]));
            }

            newInfo._nResIdForItemIconAtlas = Value.GetInt(ref vecText[18], true);
            newInfo._strIconName = Value.GetString(ref vecText[19], true);
            newInfo._strSmallIconName = Value.GetString(ref vecText[20], true);
            newInfo._nTidDesc = Value.GetInt(ref vecText[21], true);

            // A duplicate tid throws ArgumentException and the remaining rows are not loaded.
            m_dicBufferInfo.Add(newInfo._nTid, newInfo);
        }

        reader.Close();
    }

    /// <summary>
    /// Returns null for an unknown tid.
    /// </summary>
    public DTBuffInfo GetDTBuffInfo(int nTid)
    {
        DTBuffInfo retInfo = null;

        if (m_dicBufferInfo.TryGetValue(nTid, out retInfo))
            return retInfo;
        return retInfo;
    }
}

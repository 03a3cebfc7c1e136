/*
 * Loads game data tables into the GameDataManager singleton and answers lookups from them. Each
 * parser takes the raw table text as an object and casts it to string. The CSV parsers discard the
 * first line, split each later line on commas and read columns in a fixed order into one record
 * per row, while the XML parsers walk the root/text nodes. The records go into the member lists
 * and dictionaries that the matching Get methods read, so a table must be parsed before its
 * getters return anything. LoadLocalDataTable fetches a table's text and hands it to a callback,
 * and GetClass finds or creates the shared instance.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// <EN> Game data manager </EN>
/// <KR> 게임 데이터 매니저 </KR>
/// </summary>
public partial class GameDataManager : MonoBehaviour
{
    #region Parsing Data Table Text Info

    /// <summary>
    /// Coroutine form of the XML text loader. Each yield of a plain object makes Unity resume on
    /// the next frame, so parsing the document, selecting the nodes and finishing are spread across
    /// several frames instead of stalling one.
    /// </summary>
    public IEnumerator	ParserDTTextInfoXML( object obj )
	{
		// Clearing first makes a reload replace the previous language's texts rather than merge
		// with them.
		m_dicDTTextInfo.Clear();
		
		string			xmlString = (string)obj;
		XmlDocument		doc = new XmlDocument();
		// A null resolver stops LoadXml from fetching external DTDs or entities referenced by
		// the text.
		doc.XmlResolver = null;
		
		doc.LoadXml( xmlString );
		yield return doc;

		
		
		// ----------------------------------------------------------------------
		XmlNodeList		nodeList = doc.SelectNodes("root/text");
		
		yield return nodeList;
		
		
		for ( int i = 0; i < nodeList.Count; i++ )
		{
			// A text node with no TID child makes SelectSingleNode return null and throws here,
			// and a non-numeric TID makes int.Parse throw.
			int			tid	= int.Parse( nodeList[i].SelectSingleNode("TID").InnerText );
			
			DTTextInfo	dtTextInfo = new DTTextInfo();
			// m_strNowLangage is used as a child element name, so each text node must have an
			// element named after the current language, or the InnerText access throws.
			dtTextInfo.m_strText = ReplaceCharacter( nodeList[i].SelectSingleNode(m_strNowLangage).InnerText );
			
			// The first node seen for a TID is kept. Later duplicates are dropped, and each
			// duplicate costs the coroutine one extra frame through the yield.
			if( m_dicDTTextInfo.ContainsKey( tid ) == false )
				m_dicDTTextInfo[tid] = dtTextInfo;
			else
				yield return null;
		}
        yield return null;
    }

    /// <summary>
    /// Same parsing and first-wins duplicate rule as ParserDTTextInfoXML, but it runs entirely
    /// inside one call with no frame yields.
    /// </summary>
    public void	ParserDTTextInfoXMLAtOnce( object obj )
    {
        m_dicDTTextInfo.Clear();

        string xmlString = (string)obj;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        doc.LoadXml(xmlString);

        // ----------------------------------------------------------------------
        XmlNodeList nodeList = doc.SelectNodes("root/text");

        for (int i = 0; i < nodeList.Count; i++)
        {
            int tid = int.Parse(nodeList[i].SelectSingleNode("TID").InnerText);

            DTTextInfo dtTextInfo = new DTTextInfo();
            dtTextInfo.m_strText = ReplaceCharacter(nodeList[i].SelectSingleNode(m_strNowLangage).InnerText);

            if (m_dicDTTextInfo.ContainsKey(tid) == false)
                m_dicDTTextInfo[tid] = dtTextInfo;
        }

    }

    /// <summary>
    /// CSV form of the text table, with columns TID then text. The first line read before the loop
    /// is discarded as a header.
    /// </summary>
    public void ParserDTTextInfo( object obj )
	{
		m_dicDTTextInfo.Clear();
		string			strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			if( strLine == null )
				break;

			// The two-character sequence "&n" in the table stands for a line break.
			strLine = strLine.Replace("&n", "\n");

            string[] strArray = strLine.Split(',');

			DTTextInfo	cls = new DTTextInfo();

			int			nTid	= Value.GetInt( ref strArray[0] );

			// Commas inside a text cannot be stored literally because the line is split on commas,
			// so they are written as backticks and restored here after the split. For example, the
			// row 7,Hi`there becomes TID 7 with the text "Hi,there".
			cls.m_strText = strArray[1].Replace('`', ',');

			// As in the XML loaders, the first row for a TID wins and later duplicates are
			// skipped.
			if( m_dicDTTextInfo.ContainsKey( nTid ) == true )
				continue;

			m_dicDTTextInfo[nTid] = cls; 
		}

		reader.Close();
	}

    /// <summary>
    /// Looks up nTID directly first. On a miss it retries with the key Base64.SecureInt(nTID), and
    /// returns string.Empty if neither key is present.
    /// </summary>
    public string GetText(int nTID)
    {
        int tid = nTID;
        string value = string.Empty;
        if (m_dicDTTextInfo.ContainsKey(tid))
        {
            var data = m_dicDTTextInfo[tid];
            value = data.m_strText;
        }
        else
        {
            tid = Base64.SecureInt(nTID);
            if ( m_dicDTTextInfo.ContainsKey(tid))
            {
                var data = m_dicDTTextInfo[tid];
                value = data.m_strText;
            }
        }
        return value;
    }

    /// <summary>
    /// Maps the six item grades onto the consecutive text TIDs 29018 through 29023 via GetText. Any
    /// other grade value falls through to an empty string.
    /// </summary>
    public string GetGradeText(the_nine_define.E_ITEM_GRADE grade)
    {
        switch (grade)
        {
            case the_nine_define.E_ITEM_GRADE.GRADE_01:
                {
                    return GetText(29018);
                }
            case the_nine_define.E_ITEM_GRADE.GRADE_02:
                {
                    return GetText(29019);

                }
            case the_nine_define.E_ITEM_GRADE.GRADE_03:
                {
                    return GetText(29020);

                }
            case the_nine_define.E_ITEM_GRADE.GRADE_04:
                {
                    return GetText(29021);

                }
            case the_nine_define.E_ITEM_GRADE.GRADE_05:
                {
                    return GetText(29022);

                }
            case the_nine_define.E_ITEM_GRADE.GRADE_06:
                {
                    return GetText(29023);
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same two-step lookup as GetText, but it always reads the singleton returned by GetClass
    /// rather than this instance's table.
    /// </summary>
    public string GetStaticText(int nTID)
    {
        int tid = nTID;
        string value = string.Empty;
        if (GetClass().m_dicDTTextInfo.ContainsKey(tid))
        {
            var data = GetClass().m_dicDTTextInfo[tid];
            value = data.m_strText;
        }
        else
        {
            tid = Base64.SecureInt(nTID);
            if (GetClass().m_dicDTTextInfo.ContainsKey( tid ))
            {
                var data = GetClass().m_dicDTTextInfo[tid];
                value = data.m_strText;
            }
        }
        return value;
    }
	#endregion

    #region Parsing Data Table Ticket Info
    /// <summary>
    /// Columns: TID, ticket type, four recovery and limit ints, three atlas/icon-name pairs, then
    /// the description id, 13 in all. A row with fewer columns throws IndexOutOfRangeException.
    /// </summary>
    public void	ParserDTTicketInfo( object obj )
	{
		string			strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray = strLine.Split(',');
			
			{
				DTTicketInfo	cls = new DTTicketInfo();

				cls._nTid = Value.GetInt( ref strArray[0], false );

                // The ticket type column goes through int.Parse rather than Value.GetInt, so it
                // must be a plain integer.
                cls.m_ticketType = (the_nine_define.E_TICKET_TYPE)int.Parse( strArray[1] );

				cls._nRecoveryTick = Value.GetInt( ref strArray[2] );
				cls._nRecoveryMax = Value.GetInt( ref strArray[3] );
				cls._nMaxCount = Value.GetInt( ref strArray[4] );
                cls._nDelayHour = Value.GetInt(ref strArray[5] );

				cls._nIconAtlasId01 = Value.GetInt( ref strArray[6] );
				cls._strIconName01 = Value.GetString( ref strArray[7] );

				cls._nIconAtlasId02 = Value.GetInt( ref strArray[8] );
				cls._strIconName02 = Value.GetString( ref strArray[9] );

				cls._nIconAtlasId03 = Value.GetInt( ref strArray[10] );
				cls._strIconName03 = Value.GetString( ref strArray[11] );

				cls._desc = Value.GetInt( ref strArray[12] );

				// Nothing is cleared before parsing, and Dictionary.Add throws on an existing key.
				// Each ticket type may therefore appear only once, and the table is parsed once
				// per lifetime of these collections.
				this.m_dicTicketInfo.Add(cls.m_ticketType, cls);
				// The list keeps file order for the TID search in GetDTTicketInfo, while the
				// dictionary serves lookups by type.
				m_listDTTicketInfo.Add( cls );
			}
			
			
		}
		reader.Close();



		
	}

	/// <summary>
	/// Linear scan that returns the first entry, in file order, whose nTid equals nUid, or null if
	/// none matches.
	/// </summary>
	public DTTicketInfo GetDTTicketInfo( int nUid )
	{
		DTTicketInfo cls = null;
		for (int i=0; i<m_listDTTicketInfo.Count; i++) {
			if(m_listDTTicketInfo[i].nTid == nUid){
				cls = m_listDTTicketInfo[i];
				break;
			}
		}

		return cls;
	}

    public DTTicketInfo GetDTTicketInfoByTicketType(the_nine_define.E_TICKET_TYPE ticketType)
    {
        if (this.m_dicTicketInfo.ContainsKey(ticketType))
        {
            return this.m_dicTicketInfo[ticketType];
        }

        return null;
    }
    #endregion

    #region Parsing Data Table Town Info
    /// <summary>
    /// Column layout: six header fields, 20 NPC TIDs from index 6, five treasure box group TIDs
    /// plus a box count from index 26, five open field stage group TIDs from index 32, then BGM and
    /// the limit message at 37 and 38. That gives 39 columns per row.
    /// </summary>
    public void ParserDTTownInfo( object obj )
	{
		string			strText = (string)obj;
		StringReader	reader	= new StringReader( strText );

		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray = strLine.Split(',');
			int			nIndex	= 0;
			
			
			DTTownInfo	cls = new DTTownInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
            cls.m_limitType = (the_nine_define.E_BASIC_LIMIT_TYPE)int.Parse(strArray[nIndex++]);
            cls._nLimitValue = Value.GetInt( ref strArray[nIndex++] );
            cls._strSceneName = Value.GetString( ref strArray[nIndex++] );
            cls._nTownNameShort = Value.GetInt( ref strArray[nIndex++] );
            cls._nTownNameBig = Value.GetInt( ref strArray[nIndex++] );
			cls.m_npcTids = new int[20];

			// The NPC slot count is fixed by the array size, so the loop consumes exactly 20
			// columns whatever they contain.
			for ( int i = 0; i < cls.m_npcTids.Length; i++ )
				cls.m_npcTids[i] = Value.GetInt( ref strArray[nIndex++] );

			cls._nBoxRandomTreasureBoxGroupTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nBoxRandomPzuuleTreasureBoxGroupTid_CW = Value.GetInt( ref strArray[nIndex++] );
			cls._nBoxRandomPzuuleTreasureBoxGroupTid_PR = Value.GetInt( ref strArray[nIndex++] );
			cls._nBoxRandomPzuuleTreasureBoxGroupTid_SW = Value.GetInt( ref strArray[nIndex++] );
			cls._nBoxRandomPzuuleTreasureBoxGroupTid_GR = Value.GetInt( ref strArray[nIndex++] );
			cls._nBoxPosInfoMaxCount = Value.GetInt( ref strArray[nIndex++] );

			// Five open field group columns are always consumed, keeping the last two fields at
			// indices 37 and 38.
			cls.m_nOopenFieldStageGroupTid = new int[5];

			for ( int i = 0; i < cls.m_nOopenFieldStageGroupTid.Length; i++ )
				cls.m_nOopenFieldStageGroupTid[i] = Value.GetInt( ref strArray[nIndex++] );

			cls._nTowenBGM = Value.GetInt( ref strArray[nIndex++] );
			cls._nLimitMsg = Value.GetInt( ref strArray[nIndex++] );


			m_listDTTownInfo.Add( cls );
		}

		reader.Close();
	}

	public DTTownInfo GetDTTownInfo( int nUid )
	{
		DTTownInfo cls = null;
		for (int i=0; i<m_listDTTownInfo.Count; i++) {
			if(m_listDTTownInfo[i].nTid == nUid){
				cls = m_listDTTownInfo[i];
				break;
			}
		}
		
		return cls;
	}

	/// <summary>
	/// Returns the first town in file order that has nNPCTid in any of its NPC slots, or null if no
	/// town has it.
	/// </summary>
	public DTTownInfo GetContainNPCTownInfo( int nNPCTid )
	{
		for ( int i = 0; i < m_listDTTownInfo.Count; i++ )
		{
			DTTownInfo	cls = m_listDTTownInfo[i];
			
			for ( int j = 0; j < cls.m_npcTids.Length; j++ )
			{
				if ( cls.GetnpcTids(j) == nNPCTid )
				{
					return cls;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the first town in file order whose ContainsOpenFieldGroup reports the group, or
	/// null.
	/// </summary>
	public DTTownInfo GetContainOpenFieldTownInfo( int nOpenFieldGroupTid )
	{
		for ( int i = 0; i < m_listDTTownInfo.Count; i++ )
		{
			DTTownInfo	cls = m_listDTTownInfo[i];
			
			if ( cls.ContainsOpenFieldGroup(nOpenFieldGroupTid) )
			{
				return cls;
			}
		}
		
		return null;
	}
	#endregion

	#region Parsing Data Table Training Time Info

	/// <summary>
	/// Columns: TID, level, experience read as a long, and training time.
	/// </summary>
	public void ParserDTTrainingTimeInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray = strLine.Split(',');
			int			nIndex	= 0;
			
			
			DTTrainingTimeInfo	cls = new DTTrainingTimeInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
            cls._nLv = Value.GetInt(ref strArray[nIndex++]);
            cls.m_nExp = Value.GetLong(ref strArray[nIndex++]);
			cls._nTrainingTime = Value.GetInt( ref strArray[nIndex++] );

			// Rows are keyed by level, so each level may occur once; Dictionary.Add throws on a
			// repeated level.
			this.m_dicTrainingTimeInfoByLevel.Add(cls._nLv, cls);
		}
		reader.Close();
	}

	public DTTrainingTimeInfo GetDTTrainingTimeInfoByLevel( int level )
	{
		DTTrainingTimeInfo cls = null;
		// TryGetValue leaves cls null on a miss, so both branches would return the same result.
		if ( this.m_dicTrainingTimeInfoByLevel.TryGetValue(level, out cls) )
		{
			return cls;
		}

		return null;
	}

	/// <summary>
	/// With any rows loaded, returns the nLv of the entry stored under level key 1, and that key
	/// must exist or the indexer throws. Returns 100 when no training rows are loaded.
	/// </summary>
	public int GetEnableTraningMinLevel()
	{
		if ( this.m_dicTrainingTimeInfoByLevel.Count > 0 )
		{
			return this.m_dicTrainingTimeInfoByLevel[1].nLv;
		}

		return 100;
	}
	#endregion	// Parsing Data Table Training Time Info

	#region Parsing Data Table Treasure Box Info
	/// <summary>
	/// Columns: TID, box type (parsed with int.Parse), grade, key needed, random treasure TID and
	/// resource TID.
	/// </summary>
	public void ParserDTTreasureBoxInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray = strLine.Split(',');
			int			nIndex	= 0;
			
			
			DTTreasureBoxInfo	cls = new DTTreasureBoxInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
			cls.m_boxType = (the_nine_define.E_BOX_TYPE)int.Parse( strArray[nIndex++] );
			cls._nGrade = Value.GetInt( ref strArray[nIndex++] );
			cls._nNeedKey = Value.GetInt( ref strArray[nIndex++] );
			cls._nRandomTreasureTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nResTid = Value.GetInt( ref strArray[nIndex++] );

		
			m_listDTTreasureBoxInfo.Add( cls );
		}
		reader.Close();
	}

	/// <summary>
	/// Linear scan that returns the first box in file order whose nTid matches, or null.
	/// </summary>
	public DTTreasureBoxInfo GetDTTreasureBoxInfo( int nUid )
	{
		DTTreasureBoxInfo cls = null;
		
		for ( int i = 0; i < m_listDTTreasureBoxInfo.Count; i++ )
		{
			if ( m_listDTTreasureBoxInfo[i].nTid == nUid )
			{
				cls = m_listDTTreasureBoxInfo[i];
				break;
			}
		}
		
		return cls;
	}
	#endregion

	#region Parsing Data Table Tutorial Info
	/// <summary>
	/// Each row is a TID followed by exactly 20 step columns.
	/// </summary>
	public void ParserDTTutorialInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader = new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[] strArray = strLine.Split(',');
			int nIndex = 0;

            DTTutorialInfo if_dtTutorialinfo = new DTTutorialInfo();

            if_dtTutorialinfo._nTid = Value.GetInt(ref strArray[nIndex++], false);

			int nValue = 0;
			for ( int i = 0; i < 20; i++ )
			{
				nValue = Value.GetInt( ref strArray[nIndex++], false );
				
				// Zero columns are skipped, so only the non-zero step TIDs are kept, in column
				// order. For example, step columns 5,0,7 followed by zeros give the list [5, 7].
				if ( nValue == 0 )
					continue;

                if_dtTutorialinfo.m_listDataTids.Add(nValue);
			}

            // The step count is the number of non-zero step columns, not 20.
            if_dtTutorialinfo._nStepCount = if_dtTutorialinfo.m_listDataTids.Count;

		
			m_listDTTutorialInfo.Add( if_dtTutorialinfo );
		}
		reader.Close();
	}

	public DTTutorialInfo GetDTTutorialInfo( int tid )
	{
		for ( int i = 0; i < m_listDTTutorialInfo.Count; i++ )
		{
			if ( m_listDTTutorialInfo[i].nTid == tid )
				return m_listDTTutorialInfo[i];
		}

		return null;
	}

	/// <summary>
	/// Returns, in file order, every tutorial whose nTid is strictly greater than currentStep. With
	/// TIDs 1 to 5 and currentStep 3, it returns the entries for 4 and 5; it returns an empty list
	/// when none qualify.
	/// </summary>
	public List<DTTutorialInfo> GetMatchTutorialInfos( int currentStep )
	{
		List<DTTutorialInfo>	listInfo = new List<DTTutorialInfo>();

		for ( int i = 0; i < m_listDTTutorialInfo.Count; i++ )
		{
			if ( m_listDTTutorialInfo[i].nTid > currentStep )
				listInfo.Add( m_listDTTutorialInfo[i] );
		}

		return listInfo;
	}
	#endregion	// Parsing Data Table Tutorial Info

	#region Parsing Data Table Tutorial Resource Info
	/// <summary>
	/// Seventeen columns per row. C# evaluates arguments left to right, so the nIndex++ calls
	/// inside each constructor read the columns in the order written.
	/// </summary>
	public void ParserDTTutorialResourceInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray = strLine.Split(',');
			int			nIndex	= 0;
			
			
			DTTutorialResourceInfo	cls = new DTTutorialResourceInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
			cls._nTextTid = Value.GetInt( ref strArray[nIndex++] );
			cls.m_vecTextBoxPos = new Vector2( Value.GetInt(ref strArray[nIndex++]), Value.GetInt(ref strArray[nIndex++]) );
			cls._nPortraitResourctTid = Value.GetInt( ref strArray[nIndex++] );
			// The parsed float is passed through Base64.SecureFloat before being stored, the same
			// as the boss preview values in the raid tables.
			cls._fArrowRotation = Base64.SecureFloat( Value.GetFloat( ref strArray[nIndex++] ) );
			cls.m_vecArrowPos = new Vector2( Value.GetInt(ref strArray[nIndex++], false), Value.GetInt(ref strArray[nIndex++], false) );
			cls.m_vecClipArea = new Vector4( Value.GetInt(ref strArray[nIndex++], false), Value.GetInt(ref strArray[nIndex++], false), Value.GetInt(ref strArray[nIndex++], false), Value.GetInt(ref strArray[nIndex++], false) );
			cls.m_bTouchSkip = Value.GetBool( ref strArray[nIndex++] );
			cls._nTouchZoneResourceTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nDragResourceTid = Value.GetInt( ref strArray[nIndex++] );
			// Only two columns are read into this Vector4, and Unity's two-argument constructor
			// sets z and w to 0.
			cls.m_vecDragResourcePosition = new Vector4( Value.GetInt(ref strArray[nIndex++], false), Value.GetInt(ref strArray[nIndex++], false) );

			
			// Keyed by TID, and Dictionary.Add throws on a duplicate TID.
			m_dicTutorialResource.Add( cls._nTid, cls );
		}
		reader.Close();
	}

	public DTTutorialResourceInfo GetDTTutorialResourceInfo( int nTid )
	{
		DTTutorialResourceInfo	cls = null;
		
		if ( m_dicTutorialResource.TryGetValue(nTid, out cls) )
		{
			return cls;
		}
		
		return null;
	}
	#endregion	// Parsing Data Table Tutorial Resource Info

	#region Parsing Data Table Weapon Blessing Info
	public DTWeaponBlessingInfo GetDTWeaponBlessingInfo( int nTid )
	{
		DTWeaponBlessingInfo	cls = null;
		
		if ( m_dicWeaponBlessingInfo.TryGetValue(nTid, out cls) )
		{
			return cls;
		}
		
		return null;
	}

    /// <summary>
    /// Indexing the type map throws KeyNotFoundException if no blessings are registered for the
    /// type. Otherwise it returns the first blessing of that type with a matching level, or null.
    /// </summary>
    public DTWeaponBlessingInfo GetDTWeaponBlessingInfo(the_nine_define.E_SOULSTONE_TYPE type, int nLv)
    {
        List<DTWeaponBlessingInfo> blessings = this.m_dicWeaponBlessingInfoByType[type];

        for (int i = 0; i < blessings.Count; i++)
        {
            if (blessings[i].nLv == nLv)
            {
                return blessings[i];
            }
        }

        return null;
    }
	#endregion	// Parsing Data Table Weapon Blessing Info

	#region Parsing Data Table Weapon Blessing Stage Info
	/// <summary>
	/// Seventeen columns: ten ids and settings, including the ticket type parsed with int.Parse and
	/// the icon name, then seven boss preview floats for scale, position XYZ and rotation XYZ.
	/// </summary>
	public void ParserDTWeaponBlessingStageInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray	= strLine.Split(',');
			int			nIndex		= 0;
			
			
			DTWeaponBlessingStageInfo	cls = new DTWeaponBlessingStageInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
			cls._nTidForName = Value.GetInt( ref strArray[nIndex++] );
			cls._nResTidForScene = Value.GetInt( ref strArray[nIndex++] );

            cls.m_ticketType = (the_nine_define.E_TICKET_TYPE)int.Parse(strArray[nIndex++] );
			
			cls._nTicketCount = Value.GetInt( ref strArray[nIndex++] );
			cls._nRaidBattleWaveTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nWeaponBlessingExp = Value.GetInt( ref strArray[nIndex++] );
			cls._nResTidForIcon	= Value.GetInt( ref strArray[nIndex++] );
			cls._strIconName = Value.GetString( ref strArray[nIndex++] );
			cls._nBgmTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nBossPreviewScale = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewPositionX = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewPositionY = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewPositionZ = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewRotationX = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewRotationY = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewRotationZ = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );


			m_dicWeaponBlessingStageInfo.Add( cls._nTid, cls );
		}
		reader.Close();
	}

	public DTWeaponBlessingStageInfo GetDTWeaponBlessingStageInfo( int nTid )
	{
		DTWeaponBlessingStageInfo	cls = null;
		
		if ( m_dicWeaponBlessingStageInfo.TryGetValue(nTid, out cls) )
		{
			return cls;
		}
		
		return null;
	}
	#endregion	// Parsing Data Table Weapon Blessing Stage Info

	#region Parsing Data Table World Raid Rank Info
	/// <summary>
	/// Three range columns, then three rewards of three columns each (category, TID, value), 12 in
	/// all. Reward 0 sits in columns 3 to 5, reward 1 in 6 to 8 and reward 2 in 9 to 11.
	/// </summary>
	public void ParserDTWorldRaidRankInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray	= strLine.Split(',');
			int			nIndex		= 0;
			
			
			DTWorldRaidRankInfo	cls = new DTWorldRaidRankInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
			cls._nRankRangeMin = Value.GetInt( ref strArray[nIndex++] );
			cls._nRankRangeMax = Value.GetInt( ref strArray[nIndex++] );
			cls._rewardCategoryTypes = new the_nine_define.E_CATEGORY_TYPE[3];
			cls._nRewardTids = new int[3];
			cls.nRewardValues = new int[3];

			for ( int i = 0; i < cls._rewardCategoryTypes.Length; i++ )
			{
				cls._rewardCategoryTypes[i] = (the_nine_define.E_CATEGORY_TYPE)int.Parse( strArray[nIndex++] );
				cls._nRewardTids[i] = Value.GetInt( ref strArray[nIndex++] );
				cls.nRewardValues[i] = Value.GetInt( ref strArray[nIndex++] );
			}


			// The dictionary serves TID lookups and the list keeps file order. A repeated TID
			// makes Dictionary.Add throw.
			this._dicWorldRaidRankInfo.Add( cls.nTid, cls );
			m_listDTWorldRaidRankInfo.Add( cls );
		}
		reader.Close();
	}

	/// <summary>
	/// Uses the dictionary indexer, so an unknown TID throws KeyNotFoundException instead of
	/// returning null.
	/// </summary>
	public DTWorldRaidRankInfo GetDTWorldRaidRankInfo( int nTid )
	{
		return this._dicWorldRaidRankInfo[nTid];
	}
	#endregion	// Parsing Data Table World Raid Rank Info

	#region Parsing Data Table World Raid Rank Percent Info
	/// <summary>
	/// Same 12-column layout and interleaved reward triplets as ParserDTWorldRaidRankInfo, stored
	/// in separate collections.
	/// </summary>
	public void ParserDTWorldRaidRankPercentInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray	= strLine.Split(',');
			int			nIndex		= 0;
			
			
			DTWorldRaidRankPercentInfo	cls = new DTWorldRaidRankPercentInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
			cls._nRankRangeMin = Value.GetInt( ref strArray[nIndex++] );
			cls._nRankRangeMax = Value.GetInt( ref strArray[nIndex++] );
			cls._rewardCategoryTypes = new the_nine_define.E_CATEGORY_TYPE[3];
			cls._nRewardTids = new int[3];
			cls.nRewardValues = new int[3];

			for ( int i = 0; i < cls._rewardCategoryTypes.Length; i++ )
			{
				cls._rewardCategoryTypes[i] = (the_nine_define.E_CATEGORY_TYPE)int.Parse( strArray[nIndex++] );
				cls._nRewardTids[i] = Value.GetInt( ref strArray[nIndex++] );
				cls.nRewardValues[i] = Value.GetInt( ref strArray[nIndex++] );
			}


			this._dicWorldRaidRankPercentInfo.Add( cls.nTid, cls );
			m_listDTWorldRaidRankPercentInfo.Add( cls );
		}
		reader.Close();
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown TID.
	/// </summary>
	public DTWorldRaidRankPercentInfo GetDTWorldRaidRankPercentInfo( int nTid )
	{
		return this._dicWorldRaidRankPercentInfo[nTid];
	}
	#endregion	// Parsing Data Table World Raid Rank Percent Info

	#region Parsing Data Table World Raid Stage Info
	/// <summary>
	/// Twenty-four columns: 14 stage, ticket, reward, boss and BGM fields, with the boss HP read as
	/// a long, then seven boss preview floats, then the boss icon atlas, icon name and alarm text
	/// TID.
	/// </summary>
	public void ParserDTWorldRaidStageInfo( object obj )
	{
		string strText = (string)obj;
		StringReader	reader	= new StringReader( strText );
		
		string strLine = reader.ReadLine();
		while (true)
		{
			strLine = reader.ReadLine();
			
			if( strLine == null )
				break;
			
			string[]	strArray	= strLine.Split(',');
			int			nIndex		= 0;
			
			
			DTWorldRaidStageInfo	cls = new DTWorldRaidStageInfo();

			cls._nTid = Value.GetInt( ref strArray[nIndex++], false );
			cls._nTidForName = Value.GetInt( ref strArray[nIndex++] );
			cls._nResTidForScene = Value.GetInt( ref strArray[nIndex++] );
			cls._eTicketType = (the_nine_define.E_TICKET_TYPE)int.Parse( strArray[nIndex++] );
			cls._nTicketCount = Value.GetInt( ref strArray[nIndex++] );
			cls._eOpenDay = (the_nine_define.E_DAY_TYPE)int.Parse( strArray[nIndex++] );
			cls._eFixRewardType = (the_nine_define.E_CATEGORY_TYPE)int.Parse( strArray[nIndex++] );
			cls._nFixRewardTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nFixRewardValue = Value.GetInt( ref strArray[nIndex++] );
			cls._nRaidBattleWaveTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nBossMonsterTid = Value.GetInt( ref strArray[nIndex++] );
			cls._lBossMonsterHP = Value.GetLong( ref strArray[nIndex++] );
			cls._nBgmTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nBossBgmTid = Value.GetInt( ref strArray[nIndex++] );
			cls._nBossPreviewScale = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewPositionX = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewPositionY = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewPositionZ = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewRotationX = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewRotationY = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossPreviewRotationZ = Base64.SecureFloat( Value.GetFloat(ref strArray[nIndex++]) );
			cls._nBossIconAtlas = Value.GetInt( ref strArray[nIndex++] );
			cls._strBossIconName = Value.GetString( ref strArray[nIndex++] );
			cls._nAlarmTextTid = Value.GetInt( ref strArray[nIndex++] );


			this._dicWorldRaidStageInfo.Add( cls._nTid, cls );
			m_listDTWorldRaidStageInfo.Add( cls );
		}
		reader.Close();
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown TID.
	/// </summary>
	public DTWorldRaidStageInfo GetDTWorldRaidStageInfo( int nTid )
	{
		return this._dicWorldRaidStageInfo[nTid];
	}

	/// <summary>
	/// Returns the first stage in file order whose open day matches, or null.
	/// </summary>
	public DTWorldRaidStageInfo GetDTWorldRaidStageInfo( the_nine_define.E_DAY_TYPE eOpenDay )
	{
		for ( int i = 0; i < m_listDTWorldRaidStageInfo.Count; i++ )
		{
			if ( m_listDTWorldRaidStageInfo[i].eOpenDay == eOpenDay )
				return m_listDTWorldRaidStageInfo[i];
		}

		return null;
	}
	#endregion	// Parsing Data Table World Raid Stage Info
	
	/// <summary>
	/// Clearing the static reference makes the next GetClass call search for or create an instance
	/// instead of returning a destroyed one.
	/// </summary>
	void OnDestroy()
	{
		s_Instance = null;
	}

	/// <summary>
	/// Uses the cached instance if set. Otherwise it searches the scene for one, and if none exists
	/// it creates a GameObject with the component and marks it DontDestroyOnLoad so it survives
	/// scene loads.
	/// </summary>
	public static GameDataManager GetClass()
	{
		if ( s_Instance == null )
		{
			s_Instance = FindObjectOfType( typeof(GameDataManager) ) as GameDataManager;
		}
		
		if ( s_Instance == null )
		{
			GameObject go = new GameObject( "GameDataManager" );
			s_Instance = go.AddComponent( typeof(GameDataManager) ) as GameDataManager;
			GameObject.DontDestroyOnLoad( go );
		}
		
		return s_Instance;
	}
    /// <summary>
    /// Outside both local and test mode, the key is passed to the asset bundle loader for the
    /// datatable_bundle, together with func. That coroutine is started but not waited on, so this
    /// one ends after one frame while the bundle load may still be running.
    /// </summary>
    public IEnumerator LoadLocalDataTable(string strKey, DeleFuncObject func)
    {
        if (MainGameManager.GetClass().m_bLocalResLoadMode == false
            && MainGameManager.GetClass().m_bTestMode == false)
        {
            StartCoroutine(AssetBundleManager.GetClass().LoadObjForTextAsync("datatable_bundle", strKey, func));
        }
        else
        {
            // Otherwise the table is read from Resources/DataTables/<strKey>. If no TextAsset is
            // found, text is null and the next line throws.
            TextAsset text = Resources.Load("DataTables/" + strKey) as TextAsset;
            string _str = text.text;
            // The callback runs synchronously with the table text. The parsers in this class take
            // an object and cast it to string, matching this call.
            func(_str);
        }

        yield return null;
    }
}

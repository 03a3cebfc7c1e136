/*
 * Spawns the town's treasure boxes and keeps a static instance for other classes. Awake registers
 * the instance and OnDestroy clears it. CreateTreasurBox reads each town entry, resolves its box
 * tid to box info and then to a resource path, rents an object from the pool, and places it at the
 * spawn transform chosen by the entry key. It then fills in the TreasureBox data and adds the box
 * to m_listTreasureBox.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureBoxManager : MonoBehaviour
{
    /// <summary>
    /// GetClass returns null before Awake and after OnDestroy.
    /// </summary>
    static TreasureBoxManager s_instance;
    public List<TreasureBox> m_listTreasureBox = new List<TreasureBox>(); 

    /// <summary>
    /// Indexed by each entry's key, so every key must fall within this array.
    /// </summary>
    public Transform[] m_treasurBoxPos;
    /// <summary>
    /// Set by TreasureBox.OnPick when the player picks an idle box.
    /// </summary>
    public TreasureBox m_nowSelectTreasureBox;
   
    void OnDestroy()
    {
        s_instance = null;
    }

    public static TreasureBoxManager GetClass()
    {
        return s_instance;
    }

    void Awake()
    {
        s_instance = this;
    }

    public void CreateTreasurBox()
    {
        List<the_nine_messages_game_town.MapTreasureBoxEntry> listTreasureBox 
            = MainGameManager.GetClass().m_townInfo.treasure_boxes;
        
        for (int i = 0; i < listTreasureBox.Count; i ++)
        {
            the_nine_messages_game_town.MapTreasureBoxEntry entryInfo= listTreasureBox[i];
            // A null entry or a failed lookup skips that box, and nothing is added to the list for
            // it.
            if (entryInfo == null)
                continue;
            DTTreasureBoxInfo boxInfo = GameDataManager.GetClass().GetDTTreasureBoxInfo(entryInfo.box_tid);
            if (boxInfo == null)
                continue;

            DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(boxInfo.nResTid);
            if (dtResInfo == null)
                continue;

            // Path and file name are joined with no separator, so StrPath must end with one.
            string resPath = dtResInfo.StrPath + dtResInfo.StrFileName;
            GameObject resObject = ResPoolManager.GetClass().RentRes(resPath, null);
            resObject.transform.parent = this.transform;            

            resObject.transform.position = m_treasurBoxPos[entryInfo.key].position;
            resObject.transform.rotation = m_treasurBoxPos[entryInfo.key].rotation;
            resObject.SetActive(true);
            // The rented prefab must carry a TreasureBox component for these assignments.
            TreasureBox boxObject = resObject.GetComponent<TreasureBox>();
            boxObject.m_boxInfo = boxInfo;
            boxObject.m_entryInfo = entryInfo;
            m_listTreasureBox.Add(boxObject);
        }
    }
}

/*
 * Runs a viewer that lets a user pick one of several monster prefabs and play its motion states.
 * Awake starts the data-table load. Update then steps through a staged setup: it instantiates
 * every prefab under this object, switches off their AI and movement components, wires each motion
 * state to the camera and animation controller, loads sound effects, and then sets the ready flag.
 * Once ready, OnGUI draws three button columns: mobs, the selected mob's motions, and camera
 * distances. SelectMob shows one instance and aims the camera at it, PlayMotionState starts a
 * state, and Update advances it each frame through ProcAni.
 */
using UnityEngine;

public class MobAniViewer : MonoBehaviour
{
	
    /// <summary>
    /// Every MotionStateInfo found under the selected instance, rebuilt on each selection; the
    /// second GUI column draws one button per entry.
    /// </summary>
    public MotionStateInfo[] m_nowMotionStateInfos;
    public CAniMotionCtrl m_nowAniCtrl;
    public MotionStateInfo m_nowMotionStateInfo;
    /// <summary>
    /// -1 means nothing is selected; InitData sets it, and OnGUI stops after the mob column while
    /// it holds.
    /// </summary>
    public int m_nNowSelectMobIndex;
    public GameObject[] m_mobBasePrefabs; // 인스펙터에서 등록하는 몹
    public MoveCamera m_cam;
    
    /// <summary>
    /// One instance per prefab at the same index, so a mob button's index picks both.
    /// </summary>
    private GameObject[] m_mobBases; // 캐릭터를 생성하여 가지고 있는 녀석들
    private Vector2 m_scrollPos1 = Vector2.zero;
    private Vector2 m_scrollPos2 = Vector2.zero;					
	
    /// <summary>
    /// Gates OnGUI and ProcAni; m_nInitDataStep runs 0 (build instances), 1 (load sound effects),
    /// then any later value sets this flag.
    /// </summary>
    private bool m_bInitData;
    private int m_nInitDataStep;

    /// <summary>
    /// 몹 선택 하는거..
    /// </summary>
    private void SelectMob(int nIndex)
    {
        // Clicking the mob that is already selected returns early, so the motion list keeps its
        // scroll position.
        if (m_nNowSelectMobIndex == nIndex)
            return;

        // The motion list is replaced, so its scroll position starts again at the top.
        m_scrollPos2 = Vector2.zero;

        m_nNowSelectMobIndex = nIndex;
        m_nowMotionStateInfos = null;
        m_nowAniCtrl = null;
        // Exactly one instance stays active: with four mobs and nIndex 2, instances 0, 1 and 3 are
        // hidden.
        for (int i = 0; i < m_mobBases.Length; i++)
        {
            if (i == m_nNowSelectMobIndex)
            {
                m_mobBases[i].gameObject.SetActive(true);
                m_nowAniCtrl = m_mobBases[i].GetComponent<CAniMotionCtrl>();
                m_nowMotionStateInfos = m_mobBases[i].GetComponentsInChildren<MotionStateInfo>();
            }
            else
                m_mobBases[i].gameObject.SetActive(false);
        }

        // The camera follows the child named "Bip01", and the lookup falls back to "Bip001" when
        // the first returns null.
        m_cam.TargetObject = UtilityEx.FindChildGameObjectByName(m_mobBases[m_nNowSelectMobIndex], "Bip01");
        if (m_cam.TargetObject == null)
        {
            m_cam.TargetObject = UtilityEx.FindChildGameObjectByName(m_mobBases[m_nNowSelectMobIndex], "Bip001");
        }
    }

	private void OnGUI() 
	{
        // m_mobBases is only built during setup, so nothing is drawn before then.
        if (m_bInitData == false)
            return;

        GUILayout.BeginArea(new Rect(new Rect(10, 10, 200, Screen.height - 10)));
        GUILayout.BeginVertical();

        GUI.contentColor = new Color(0.0f, 0.0f, 0.0f);
        m_scrollPos1 = GUILayout.BeginScrollView(m_scrollPos1);
        {
            for (int i = 0; i < m_mobBases.Length; i++)
            {
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button(m_mobBases[i].gameObject.name))
                        SelectMob(i);
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // The motion and distance columns need a selection, because m_nowMotionStateInfos is null
        // until SelectMob runs.
        if (m_nNowSelectMobIndex == -1)
            return;
        
        GUILayout.BeginArea(new Rect(new Rect(230, 10, 150, Screen.height - 10)));

        GUI.contentColor = new Color(0.0f, 0.0f, 0.0f);
        m_scrollPos2 = GUILayout.BeginScrollView(m_scrollPos2);
        {
            foreach (MotionStateInfo msi in m_nowMotionStateInfos)
            {
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button(msi.gameObject.name))
                        PlayMotionState(msi);
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();

        // Third column: each button sets the camera's nextDistance to 4.5, 9 or 36.
        GUILayout.BeginArea(new Rect(new Rect(400, 10, 150, Screen.height - 10)));

        GUI.contentColor = new Color(0.0f, 0.0f, 0.0f);
        m_scrollPos2 = GUILayout.BeginScrollView(m_scrollPos2);
        {
            if (GUILayout.Button("4.5"))
            {
                m_cam.nextDistance = 4.5f;
            }
            if(GUILayout.Button("9"))
            {
                m_cam.nextDistance = 9.0f;
            }
            if(GUILayout.Button("36f"))
            {
                m_cam.nextDistance = 36.0f;
            }
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// 몹을 가지고 있는 행동 플레이
    /// </summary>
    /// <param name="info"></param>
    private void PlayMotionState(MotionStateInfo info)
    {
        // The previous state is stopped first, so only one state runs at a time; the new one
        // starts at motion 0.
        StopMotionState();
        m_nowMotionStateInfo = info;
        if (m_nowMotionStateInfo != null)
        {
            m_nowMotionStateInfo.StartPlayMotion(0);
        }
    }

    /// <summary>
    /// 몹의 행동 멈춤
    /// </summary>
    private void StopMotionState()
    {
        if (m_nowMotionStateInfo != null)
            m_nowMotionStateInfo.StopMotionState();
        m_nowMotionStateInfo = null;
    }

    /// <summary>
    /// Ani 
    /// </summary>
    private void ProcAni()
    {
        // Called once per frame from Update after setup to advance whichever state is playing.
        if (m_nowMotionStateInfo != null)
            m_nowMotionStateInfo.ProcMotionStateInfo();
    }

    void Awake()
    {
        // Loading starts in Awake so that it can already be running when Update begins polling
        // m_bDownloadComplete.
        GameDataManager.GetClass().StartLoadDataTables();
    }
	
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // If the download finishes on frame N, InitData runs and sets step 1. Sound effects load
        // on frame N+1 and set step 2. The flag is set on frame N+2, and ProcAni runs from frame
        // N+3.
        if (m_bInitData == false)
        {
            if (m_nInitDataStep == 0)
            {
                InitData();
            }
            else if(m_nInitDataStep == 1)
            {
                if(GameDataManager.GetClass().m_bDownloadComplete)
                {
                    SoundFXManager.GetClass().LoadFx();
                    m_nInitDataStep ++;
                }
            }
            else
                m_bInitData = true;           
            return;
        }

        ProcAni();
	}

    /// <summary>
    /// 데이터 초기화
    /// </summary>
    void InitData()
    {
        // Called every frame while the step is 0; until the download completes it returns without
        // advancing the step.
        if (!GameDataManager.GetClass().m_bDownloadComplete)
            return;

        m_nNowSelectMobIndex = -1;
        m_mobBases = new GameObject[m_mobBasePrefabs.Length];
        for (int i = 0; i < m_mobBasePrefabs.Length; i++)
        {
            // Each instance is parented here and given a reset local transform, so every mob sits
            // at this object's origin.
            m_mobBases[i] = Instantiate(m_mobBasePrefabs[i], Vector3.zero, Quaternion.identity);
            m_mobBases[i].gameObject.SetActive(true);
            m_mobBases[i].transform.parent = this.gameObject.transform;
            m_mobBases[i].transform.localPosition = Vector3.zero;
            m_mobBases[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_mobBases[i].transform.localRotation = Quaternion.identity;

            // AI 동작 중지
            m_mobBases[i].GetComponent<Character>().enabled = false;
            m_mobBases[i].GetComponent<AiController>().enabled = false;
            m_mobBases[i].GetComponent<CharacterController>().enabled = false;
            m_mobBases[i].GetComponent<NavMeshAgent>().enabled = false;
            m_mobBases[i].GetComponent<CharStatus>().enabled = false;

            // Each state gets the viewer camera and its own mob's CAniMotionCtrl, and preloads its
            // effects.
            MotionStateInfo[] msis = m_mobBases[i].GetComponentsInChildren<MotionStateInfo>();
            foreach (MotionStateInfo msi in msis)
            {
                msi.m_directionCam = m_cam;
                msi.m_aniMotionCtrl = m_mobBases[i].GetComponent<CAniMotionCtrl>();
                msi.PreLoadFx(null);

                // States with fewer than two motions keep their wrap modes. In the others, every
                // non-null motion is set to ClampForever, so each motion holds its last frame.
                if (msi.m_motionDatas.Length < 2)
                    continue;
                
                foreach (MotionData md in msi.m_motionDatas)
                {
                    if (md != null)
                        md.m_wrap = WrapMode.ClampForever;
                }
            }
            // Hidden until SelectMob activates it.
            m_mobBases[i].gameObject.SetActive(false);
        }
        m_nInitDataStep++;
    }
}

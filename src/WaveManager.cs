using UnityEngine;

//웨이브에서 사용할 데이터들.
[System.Serializable]
public class WaveState
{
    public int m_nMobUid;           //몬스터 테이블에서 몇번째 몬스터인지
    public int m_nMobCount;         //소환할 몹의 숫자
    public bool m_bBoss;            //현재 몬스터가 보스인지
    public bool m_bMaster;          //몹을 소환할 웨이브 매니저를 어떤 것을 사용할지
    public int m_nCreatePosIndex;
    public bool m_bCreateing;
}

//몬스터 생성 정보들에 대한 정보들.
[System.Serializable]
public class MonsterWaveInfo
{
    /// <summary>
    /// Each entry describes one monster type and count spawned in this wave.
    /// </summary>
    public WaveState[] m_waveStates;    //웨이브 정보들 배열형태로 가진다.

    /// <summary>
    /// Set this when any entry in m_waveStates is a boss.
    /// </summary>
    public bool m_bBossWave;            //몬스터 생성하는 도중에 보스가 있다면 true로 설정해주자.
}

using UnityEngine;

public partial class MonsterWaveController : MonoBehaviour
{
    /// <summary>
    /// The master of the master mode is beaten: the waves end and the party wins.
    /// </summary>
    void RunMasterModeClear()
    {
        m_bEndWave = true;
        m_bPlay = false;

        RunGameWin();
    }
}

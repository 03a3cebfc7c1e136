/*
 * Serializable holder for a character view's motion states and loop-start flag.
 */
using UnityEngine;

[System.Serializable]
public class CharViewInfo {
    public MotionStateInfo[] m_motionStateInfos;
    public bool m_bLoopStart;
}

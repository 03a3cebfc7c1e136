using UnityEngine;

public class WaveAlarmManager : MonoBehaviour
{
    public WaveAlarmPiece[] obj_alarmType;

    //몹 Show에 대한 정보 설정.
    public void AlarmShow(int type, string msg, string sub_msg = "")
    {
        // type indexes obj_alarmType directly, so it must lie within that array's length.
        obj_alarmType[type].Show(msg, sub_msg);
    }
}

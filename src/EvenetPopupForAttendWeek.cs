/// <summary>
/// The weekly attendance popup, second in the lobby's popup sequence.
/// </summary>
public class EvenetPopupForAttendWeek : EvenetPopupForAttendBase
{
	protected override NineEventData.E_ATTEND_TYPE AttendType
	{
		get { return NineEventData.E_ATTEND_TYPE.WEEK; }
	}
}

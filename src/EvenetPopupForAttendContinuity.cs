/// <summary>
/// The continuous attendance popup, third in the lobby's popup sequence.
/// </summary>
public class EvenetPopupForAttendContinuity : EvenetPopupForAttendBase
{
	protected override NineEventData.E_ATTEND_TYPE AttendType
	{
		get { return NineEventData.E_ATTEND_TYPE.CONTINUITY; }
	}
}

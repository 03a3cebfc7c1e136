/// <summary>
/// The weekly attendance popup, second in the lobby's popup sequence.
/// </summary>
public class EvenetPopupForAttendWeek : EvenetPopupForAttendBase
{
}

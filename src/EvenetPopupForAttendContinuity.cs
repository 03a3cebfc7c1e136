/// <summary>
/// The continuous attendance popup, third in the lobby's popup sequence.
/// </summary>
public class EvenetPopupForAttendContinuity : EvenetPopupForAttendBase
{
}

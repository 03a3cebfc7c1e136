/// <summary>
/// The monthly attendance popup, the first of the lobby's popup sequence.
/// </summary>
public class EvenetPopupForAttendMonth : EvenetPopupForAttendBase
{
	protected override NineEventData.E_ATTEND_TYPE AttendType
	{
		get { return NineEventData.E_ATTEND_TYPE.MONTH; }
	}

	protected override void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.EventPopupForAttendMonth);
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.EventPopupForAttendMonth);
		base.OnDisable();
	}
}

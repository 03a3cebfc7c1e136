
/// <summary>
/// A request queued on a character while its current motion cannot be interrupted, replayed once
/// the motion ends.
/// </summary>
public class CharSubEvenet
{
	public E_CHAR_MOTION_STATE	m_motionState;
	public int					m_nSkillSlotIndex = -1;
}

/// <summary>
/// The banner saying a quest's goal is reached; the lobby closes it (Hide) when it changes screen.
/// </summary>
public class QuestCompleteNotiUI : SystemCommonPopupBase
{
}

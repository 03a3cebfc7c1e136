/// <summary>
/// The tickets of one type the user holds, as the server last sent them.
/// </summary>
public class TicketDataInfo
{
	public int count = 0;
}

/// <summary>
/// The withdrawal reply's call: logs out to the title like the platform's callback, which passes
/// a text that is not read.
/// </summary>
public partial class NativePlatformManager
{
	public void GoTitleForLogoutAndUnregisterAccount()
	{
		GoTitleForLogoutAndUnregisterAccount(string.Empty);
	}
}

/// <summary>
/// Reloading the banners when the server says their data changed: nobody waits for the end.
/// </summary>
public partial class BannerManager : Singleton<BannerManager>
{
	public void Init()
	{
		Init(null);
	}
}

// Stand-in for the Kochava attribution SDK's event tracker: a purchase event goes to the engine's
// log, nothing is sent anywhere.
public class KochavaConfiguration
{
	public static readonly KochavaConfiguration Instance = new KochavaConfiguration();

	public void PhaseShopItem(string price, string title)
	{
		UnityEngine.Debug.Log("Kochava purchase event: " + title + " " + price);
	}
}

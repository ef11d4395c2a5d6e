// Stand-in for the game's ad manager: ad services are not rebuilt here, so no ad network is
// reached and each request is only noted in the engine log.
using UnityEngine;

public class AdsManager
{
	private static AdsManager sharedObject = new AdsManager();

	public static AdsManager SharedObject()
	{
		return sharedObject;
	}

	public void ShowAdmobInterstitial()
	{
		Engine.log.Add("ad interstitial requested");
	}
}

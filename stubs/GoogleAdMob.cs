// Stand-in for the AdMob plug-in, an ad service that is not rebuilt here: no ad is fetched or
// drawn; Show and Hide only mark an ad shown or hidden.
using UnityEngine;

public class GoogleAdMob : MonoBehaviour {
	AdView banner = new AdView(), interstitial = new AdView();
	public AdView GetBanner() => banner;
	public AdView GetInterstitial() => interstitial;
}

public class AdView {
	public bool shown;
	public void Show() => shown = true;
	public void Hide() => shown = false;
}

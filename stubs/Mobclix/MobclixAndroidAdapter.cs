// Stands in for the Mobclix ad banner plugin: no ad is fetched; it keeps whether the banner shows.
using UnityEngine;

public class MobclixAndroidAdapter : MonoBehaviour
{
	public bool bannerShown;

	public void hideBanner(bool hide)
	{
		bannerShown = !hide;
	}
}

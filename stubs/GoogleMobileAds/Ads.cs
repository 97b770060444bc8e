// Stand-in for the Google Mobile Ads SDK (not its code): no network; an ad loads at once when asked,
// shows when told, and says whether it is loaded.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		public bool loaded, shown;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public void Show() { shown = loaded; }
	}

	public class InterstitialAd
	{
		bool loaded;
		/// <summary>How many times an ad was shown.</summary>
		public int shows;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		// A shown ad is used up.
		public void Show() { if (loaded) { shows++; loaded = false; } }
	}
}

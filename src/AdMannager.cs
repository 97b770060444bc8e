/*
 * Manages one banner and one interstitial ad, reached through the static get property that the
 * constructor assigns. Start creates both ads and shows the banner when GameMgr.get.ADVersion is
 * set. Creatinterstital rerolls ADOn and requests a new interstitial only if none is loaded.
 * LoadInterstitial shows it only after loading has finished.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdMannager : MonoBehaviour {

    private static AdMannager instance = null;
    public static AdMannager get{ get { return instance; } }

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private AdRequest request;

    public bool ADOn;

    void Start(){
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID",AdSize.Banner,AdPosition.Bottom);

        request = new AdRequest.Builder ().Build ();

        if (GameMgr.get.ADVersion) {
            get.LoadBanner ();
        }
    }

    public void CheckAD(){

        // The int overload of Range excludes its upper bound, so it returns 0, 1 or 2, and ADOn is
        // true about one time in three.
        if (UnityEngine.Random.Range (0, 3) == 1) {
            ADOn = true;
        } else {
            ADOn = false;
        }

    }

    public void Creatinterstital(){
        if (GameMgr.get.ADVersion) {
            CheckAD ();
            if (!interstitial.IsLoaded ()) {
                request = new AdRequest.Builder ().Build ();
                interstitial.LoadAd (request);
            }
        }
    }

    public void LoadBanner(){

        if (GameMgr.get.ADVersion) {
            bannerView.LoadAd (request);
            bannerView.Show ();
        }
    }

    public void LoadInterstitial(){

        if (interstitial.IsLoaded ()) {
            interstitial.Show ();
        }
    }

    public AdMannager(){
        instance = this;
    }

}

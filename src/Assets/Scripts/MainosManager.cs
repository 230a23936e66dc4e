using UnityEngine;
using GoogleMobileAds.Api;
using System;


public class MainosManager : MonoBehaviour 
{


	static string testAppID = "ca-app-pub-3940256099942544~3347511713";
	static string testBannerID = "ca-app-pub-3940256099942544/6300978111";
	static string testInterstitialID = "ca-app-pub-3940256099942544/1033173712";
	static string testInterstitialVideoID = "ca-app-pub-3940256099942544/8691691433";
	static string testRewardedVideoID = "ca-app-pub-3940256099942544/5224354917";


	//android
	static string myAppID = "YOUR_ANDROID_ADMOB_APP_ID";

	static string myBannerID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	static string myInterstitialID =  "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	static string myRewardedVideoID =  "YOUR_ANDROID_REWARDED_AD_UNIT_ID";

	//ios
	static string appleAppID = "YOUR_IOS_ADMOB_APP_ID";
	static string appleBannerID = "YOUR_IOS_BANNER_AD_UNIT_ID";
	static string appleInterstitialID =  "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	static string appleRewardedVideoID =  "YOUR_IOS_REWARDED_AD_UNIT_ID";



	public static MainosManager Instance;
	private bool isPurchased = false;
	private int mainosCounter = 0;
	private int mainosMax = 2;



	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	private bool iLoaded = false;
	private bool useTestAds = false;
	private bool rewardedOk = false;


	public bool isTestMode ()
	{
		return useTestAds;
	}



	public void Awake()
	{
         PlayerPrefs.SetInt("mainosCounter", 0);
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);    
	}

	void Start()
	{

		if (useTestAds == true) {
			myAppID = testAppID;
			myBannerID = testBannerID;
			myInterstitialID = testInterstitialVideoID;
			myRewardedVideoID = testRewardedVideoID;
		} 
		else {




			#if UNITY_IOS
			myAppID = appleAppID;
			myBannerID = appleBannerID;
			myInterstitialID = appleInterstitialID;
			myRewardedVideoID = appleRewardedVideoID;
			#endif

		}








		//IAP thing
		if (isPurchased == true) {
			MyDebug.Log ("purchased already");
			return;
		}

		MobileAds.SetiOSAppPauseOnBackground(true);


		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(myAppID);


		// Rewarded Ad
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

		this.RequestRewardBasedVideo();
	}

	public void GameStarted(){
		DestroyBanner ();
		if (!isRewardedVideoLoaded()) {
			RequestRewardBasedVideo();
		}
		if (interstitial == null || !this.interstitial.IsLoaded())
		{
			RequestInterstitial();
		}

    }

	public void Continue(){
		DestroyBanner ();
	}

	public void Retry(){
		DestroyBanner ();
		mainosCounter = PlayerPrefs.GetInt("mainosCounter");
		mainosCounter++;
        PlayerPrefs.SetInt("mainosCounter", mainosCounter);
	}

	public bool isAlreadyPurchased(){
		return isPurchased;
	}

	public void RestoreRemoveAdsIAP()
	{
		Debug.Log("RestoreRemoveAdsIAP");
		isPurchased = true;
        PlayerPrefs.SetInt("RemoveAdsPurchased", 1);
    }


	public bool MainosKatko(){
		if (isPurchased == false) {
			if (mainosCounter > mainosMax) {
				return true;
			}
		}
		return false;
	}



	private AdRequest CreateAdRequest(){
		return new AdRequest.Builder()
			.AddKeyword("game")
			.SetBirthday(new DateTime(1995, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "200A35")
			.Build();

	}

	public void RequestBanner()
	{
		if (isPurchased) {
			Debug.Log("Cancel banner because purchased");
			return;
		}



		if (this.bannerView != null)
		{
			this.bannerView.Destroy();
		}


		this.bannerView = new BannerView(myBannerID, AdSize.SmartBanner, AdPosition.Top);


		this.bannerView.OnAdLoaded += this.HandleAdLoaded;
		this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		this.bannerView.OnAdOpening += this.HandleAdOpened;
		this.bannerView.OnAdClosed += this.HandleAdClosed;
		this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;



		// Load a banner ad.
		this.bannerView.LoadAd(this.CreateAdRequest());


	}
		

	public void DestroyBanner(){
		if (this.bannerView != null)
		{
			this.bannerView.Destroy();
		}
	}

	public void RequestInterstitial()
	{
		if (isPurchased) {

			return;
		}
		string temp = myInterstitialID;



		if (this.interstitial != null)
		{
			this.interstitial.Destroy();
		}

		this.interstitial = new InterstitialAd(temp);

		this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
		this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
		this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

		// Load an interstitial ad
		this.interstitial.LoadAd(this.CreateAdRequest());
	}

	public void ShowInterstitial()
	{
		if (isPurchased) {

			return;
		}

		if (interstitial.IsLoaded())
		{
			this.interstitial.Show();
		}
		else
		{
			MonoBehaviour.print("Interstitial is not ready yet");
		}
	}



	public void RequestRewardBasedVideo()
	{
		string temp = myRewardedVideoID;

		rewardBasedVideo.LoadAd(CreateAdRequest(), temp);


	}

	public void ShowRewardBasedVideo(){
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
		else
		{
			MonoBehaviour.print("Reward based video ad is not ready yet");
			GeneralManager.Instance.Retry();
		}
	}



	#region Banner callback
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: "
			+ args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}



	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}



	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	#endregion

	#region Interstitial callback
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		iLoaded = true;
		print("HandleInterstitialLoaded event received");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		iLoaded = false;
		print("HandleInterstitialFailedToLoad event received with message: "
			+ args.Message);
	} 

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		iLoaded = false;
		print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		iLoaded = false;
		print("HandleInterstitialClosed event received");
		ResetAdCounter ();
		if (SoundManager.Instance != null) {
			SoundManager.Instance.Reset ();
		}
		if (GameManager.Instance != null) {
			GameManager.Instance.PauseMenu (false);
		}
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		iLoaded = false;
		print("HandleInterstitialLeftApplication event received");
		ResetAdCounter ();
	}
	#endregion

	#region RewardBasedVideo callback

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		rewardedOk = false;
		print("HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		rewardedOk = false;
		print("HandleRewardBasedVideoOpened event received");
	}
		
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		rewardedOk = false;
		print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoClosed event received");
		if (SoundManager.Instance != null) {
			SoundManager.Instance.Reset ();
		}
		if (!rewardedOk) {
			GameManager.Instance.PauseMenu (false);
			GeneralManager.Instance.Retry ();
		}
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		rewardedOk = true;
		ResetAdCounter();
		GameManager.Instance.Continue ();

	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLeftApplication event received");
	}
	#endregion



	public bool isRewardedVideoLoaded(){
		return rewardBasedVideo.IsLoaded ();
	}
	public void RewindAdCounter(){
		mainosCounter--;
		if (mainosCounter < 0){
			mainosCounter = 0;
		}
        PlayerPrefs.SetInt("mainosCounter", mainosCounter);
    }

    private void ResetAdCounter()
    {
        mainosCounter = 0;
        PlayerPrefs.SetInt("mainosCounter", mainosCounter);
    }

}

/*
 * Manages interstitial, banner and rewarded-video ads through Google Mobile Ads and pays out
 * in-game rewards for watched videos. Start initializes the SDK, creates the three ads, subscribes
 * their events and requests each one. Update finds the tagged system and button objects, runs the
 * delayed-reload timers that the Loading flags switch on, shows the video button only while a
 * video is ready and copies readiness into the public flags. Ad events set those flags or reload
 * directly, and a finished video calls RewardForAd, which writes into SystemScript and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;

public class AdScript : MonoBehaviour
{
    public const string AppID = "ca-app-pub-0000000000000000~0000000000"; // зарегистрированный ID в Admob 

    public const string AdInterID = "ca-app-pub-0000000000000000/0000000000";
    public const string AdBannerID = "ca-app-pub-0000000000000000/0000000001"; // для баннеров

    public const string AdVideoID = "ca-app-pub-0000000000000000/0000000002"; //для видео-рекламы

    /// <summary>
    /// A Loading flag marks a pending delayed reload, and its timer counts seconds of frame time
    /// until the reload fires.
    /// </summary>
    public bool LoadingInter, LoadingVideo, LoadingBanner;
    public bool InterIsLoaded, BannerIsLoaded, VideoIsLoaded;
    public float TimerInter, TimerVideo, TimerBanner;

    public bool CarFuel; // зачисление топлива за просмотр
    public bool CarDiscont; // зачисление новой цены за просмотр
    /// <summary>
    /// Only the discount branch of RewardForAd reads this, for the refuel amount, the car and the
    /// price.
    /// </summary>
    public FuelScript FuelObject;

    InterstitialAd Inter; // переменная для рекламы
    BannerView Banner;
    RewardBasedVideoAd Video;

    public GameObject SystemObject;
    public GameObject Button;

    void Start () {
        // The SDK is initialized before any ad object is created.
        MobileAds.Initialize(AppID);

        // The object survives scene loads, so Update keeps looking up the tagged objects by tag
        // until it finds them.
        DontDestroyOnLoad (gameObject);

        Inter = new InterstitialAd (AdInterID);

        Banner = new BannerView(AdBannerID, AdSize.Banner, AdPosition.Top);

        // The rewarded video is a shared instance, so the handlers attached below stay on it.
        Video = RewardBasedVideoAd.Instance;

        Inter.OnAdClosed += HandleOnAdClosed; // закрылась межстраничная реклама
        //Инициализация событий
        Banner.OnAdFailedToLoad += HandleOnAdFailedToLoad; // баннер не загрузился
        Banner.OnAdLoaded += HandleOnAdLoaded; // баннер загрузился
        Banner.OnAdClosed += OnBannerClosed; // закрылся баннер, запускаем новый

        //События рекламы с вознаграждением
        Video.OnAdRewarded += HandleRewardBasedVideoRewarded; // при успешном просмотре
        Video.OnAdClosed += OnVideoClosed; // закрылась реклама

        // Requests go out only after every handler is attached, so a load that finishes or fails
        // is always caught.
        LoadAd (); // загружаем межстраничную рекламу
        LoadBanner ();
        LoadVideo (); // загружаем рекламу с вознаграждением
    }
    void Update () {
        if (SystemObject == null) {
            if (GameObject.FindWithTag ("SystemTag") != null) {
                SystemObject = GameObject.FindWithTag ("SystemTag");
            }
        }
        if (Button == null) {
            if (GameObject.FindWithTag ("VideoButton") != null) {
                Button = GameObject.FindWithTag ("VideoButton");
            }
        }
        // The limit check runs before the increment, so the reload happens on the frame after the
        // timer reaches 20; at 60 fps that is about 1200 frames.
        if (LoadingInter) {
            if (TimerInter >= 20) {
                TimerInter = 0;
                LoadAd ();
                LoadingInter = false;
            }
            if (TimerInter < 20) {
                TimerInter += Time.deltaTime;
            }
        }
        if (LoadingVideo) {
            if (TimerVideo >= 20) {
                TimerVideo = 0;
                LoadVideo();
                LoadingVideo = false;
            }
            if (TimerVideo < 20) {
                TimerVideo += Time.deltaTime;
            }
        }
        // Here the increment comes first, so the 60-second banner retry fires on the same frame
        // the timer reaches 60.
        if (LoadingBanner) {
            if (TimerBanner < 60) {
                TimerBanner += Time.deltaTime;
            }
            if (TimerBanner >= 60) {
                TimerBanner = 0;
                LoadBanner();
                LoadingBanner = false;
            }
        }
        // The button is active only while a rewarded video is ready; without one it is looked up
        // by tag again.
        if (Button != null) {
            if (Video.IsLoaded ()) { // если видео-реклама загрузилась, показываем кнопку дополнительного дохода
                Button.SetActive (true);
            }
            else { // если еще не загружена, то кнопка отключается
                Button.SetActive (false);
            }
        }
        else {
            Button = GameObject.FindWithTag ("VideoButton");
        }

        if (Inter.IsLoaded ()) {
            InterIsLoaded = true;
        }
        else {
            InterIsLoaded = false;
        }

        if (Video.IsLoaded ()) {
            VideoIsLoaded = true;
        }
        else {
            VideoIsLoaded = false;
        }
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // A shown interstitial is used up, so the next load goes to a new one.
        Inter = new InterstitialAd (AdInterID);
        // The handler is attached to the new instance, and the flag starts a 20-second wait before
        // it loads.
        Inter.OnAdClosed += HandleOnAdClosed;
        LoadingInter = true;
    }

    /// <summary>
    /// Each call grants one reward, in this order: 10 fuel, then a discounted refuel, then money. A
    /// flag is cleared only when its reward was applied. If SystemObject (or, for the discount,
    /// FuelObject) is missing, the flag stays set and the next reward tries it again.
    /// </summary>
    public void RewardForAd(int money)
    {
        if (CarFuel) {
            if (SystemObject != null) {
                SystemObject.GetComponent<SystemScript> ().CarFuel += 10;
                // The fuel goes both into the saved total and into the live car found by the
                // Vehicle tag.
                GameObject.FindWithTag ("Vehicle").GetComponent<СarEngineScript> ().car_Fuel += 10;
                CarFuel = false;
                SystemObject.GetComponent<SystemScript> ().Save ();
            }
        }
        else if (CarDiscont) {
            if (FuelObject != null && SystemObject != null) {
                // Example: car fuel 30, FuelValue 20, FuelNewPrice 50, Money 300 gives car and
                // saved fuel 50 and Money 250.
                FuelObject.Car.car_Fuel += FuelObject.FuelValue;
                SystemObject.GetComponent<SystemScript> ().CarFuel = FuelObject.Car.car_Fuel;
                SystemObject.GetComponent<SystemScript> ().Money -= FuelObject.FuelNewPrice;
                CarDiscont = false;
                SystemObject.GetComponent<SystemScript> ().Save ();
            }
        }
        else {
            if (SystemObject != null) {
                // From a watched video the amount is 200.
                SystemObject.GetComponent<SystemScript> ().Money += money;
                SystemObject.GetComponent<SystemScript> ().Save ();
            }
        }
    }

    public void HandleRewardBasedVideoRewarded (object sender, EventArgs args)
    {
        // The 200 is paid only when neither CarFuel nor CarDiscont is set.
        RewardForAd (200);
        LoadingVideo = true;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // The guard keeps repeated failures from resetting a wait that is already running.
        if (!LoadingBanner) {
            TimerBanner = 0;
            LoadingBanner = true;
        }
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        BannerIsLoaded = true;
        // A banner is shown as soon as it loads.
        ShowBanner();
    }

    public void OnVideoClosed(object sender, EventArgs args)
    {
        LoadVideo ();
    }

    public void OnBannerClosed(object sender, EventArgs args)
    {
        LoadBanner();
    }

    public void LoadAd()
    {
        AdRequest request = new AdRequest.Builder ().Build ();
        Inter.LoadAd (request);
    }
    public void ShowAd () 
    {
        if (Inter.IsLoaded ()) {
            Inter.Show ();
            print ("Ad Show");
        }

        else {
            print ("Ad not loaded");
            // With no ad ready, nothing is shown and a reload is scheduled 20 seconds later.
            LoadingInter = true;
        }
    }

    public void LoadVideo()
    {
        AdRequest request = new AdRequest.Builder ().Build ();
        Video.LoadAd(request, AdVideoID);
    }
    public void ShowVideo () 
    {
        if (Video.IsLoaded ()) {
            Video.Show ();
            print ("Video Show");
        }

        else {
            // With no video ready, nothing is shown and a reload is scheduled 20 seconds later.
            LoadingVideo = true;
            print ("Video not loaded");
        }
    }

    public void LoadBanner()
    {
        AdRequest request = new AdRequest.Builder ().Build ();
        Banner.LoadAd (request);
    }
    public void ShowBanner()
    {
        Banner.Show();
    }
}

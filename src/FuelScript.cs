using UnityEngine;

/// <summary>
/// A filling station. Its two video buttons set the reward that AdScript.RewardForAd gives.
/// </summary>
public class FuelScript : MonoBehaviour
{
    public СarEngineScript Car;
    public float FuelValue;
    public int FuelNewPrice;

    // 10 топлива за просмотр видео
    public void VideoFuel()
    {
        AdScript Ad = GameObject.FindWithTag("Ad").GetComponent<AdScript>();
        Ad.CarFuel = true;
        Ad.ShowVideo();
    }

    // Заправка на FuelValue по цене FuelNewPrice за просмотр видео
    public void VideoDiscont()
    {
        AdScript Ad = GameObject.FindWithTag("Ad").GetComponent<AdScript>();
        Ad.FuelObject = this;
        Ad.CarDiscont = true;
        Ad.ShowVideo();
    }
}

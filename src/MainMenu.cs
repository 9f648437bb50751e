/*
 * Runs the title screen: it starts the ad SDKs, switches between the main and character panels,
 * and sends a chosen character to level 1. The PlayerPrefs key "UnloackAll" decides whether ads
 * and locks apply. GetInt returns 0 for a missing key, so a fresh install starts locked.
 */
using UnityEngine;
using ChartboostSDK;

public class MainMenu : MonoBehaviour {
    public static MainMenu instance;
    public GameObject panelMain, panelChar, lockParent;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        AppLovin.SetSdkKey("");
        AppLovin.InitializeSdk();

        // Interstitials are prepared only while that key is 0.
        if(PlayerPrefs.GetInt("UnloackAll") == 0) {
            Chartboost.cacheInterstitial(CBLocation.Default);
            AppLovin.PreloadInterstitial();
        }

        Chartboost.cacheMoreApps(CBLocation.Default);
       
        ShowMain();
    }

    public void OnEnable() {
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
    }

    public void OnDisable() {
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
    }

    /// <summary>
    /// When the Chartboost interstitial fails to load, the AppLovin one preloaded in Start is shown
    /// instead, again only while locked.
    /// </summary>
    public void didFailToLoadInterstitial(CBLocation cl, CBImpressionError ce) {
        if (PlayerPrefs.GetInt("UnloackAll") == 0) {
            AppLovin.ShowInterstitial();
        }
    }

    public void OnPlay() {
        ShowChar();
    }

    public void OnUnlockAll() {
        SmartIAP.Instance().Purchase("com.dorvotec.scaryfootboy.unlockall");
    }

    public void OnRate() {
        Application.OpenURL("market://details?id=com.dorvotec.scaryfootboy");
    }

    public void OnRestorePurchase() {
        SmartIAP.Instance().RestoreCompletedTransactions();
    }

    public void OnMoreGames() {
        Chartboost.showMoreApps(CBLocation.Default);
    }

    public void ShowMain() {
        panelChar.SetActive(false);
        panelMain.SetActive(true);
    }

    public void ShowChar() {
        // The lock overlay is visible exactly when nothing has been unlocked.
        DisableLocks(PlayerPrefs.GetInt("UnloackAll") == 0);
        panelMain.SetActive(false);
        panelChar.SetActive(true);
    }

    public void DisableLocks(bool val) {
        lockParent.SetActive(val);
    }

    public void OnBoySelect(GameObject boy) {
        
        // Character "0" is always free. Any other object name must parse as an integer, which is
        // stored as BoySelected. While locked, choosing one of them opens the purchase instead.
        if (boy.name == "0") {
            PlayerPrefs.SetInt("BoySelected", 0);
            Application.LoadLevel(1);
        } else {
            if (PlayerPrefs.GetInt("UnloackAll") == 0) {
                OnUnlockAll();
            } else {
                PlayerPrefs.SetInt("BoySelected", int.Parse(boy.name));
                Application.LoadLevel(1);
            }
        }
    }
}

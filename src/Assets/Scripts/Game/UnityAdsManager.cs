/*
 * Initializes the ads SDK in Awake with AndroidGameID. Start then finds the Profile object and
 * shows an ad unless the profile reports ads unlocked. ShowAd shows an ad only when its zone is
 * ready and sends the result to a callback that only logs it. WaitForAd is a coroutine that sets
 * game time to zero while an ad is showing and then restores it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;


public class UnityAdsManager : MonoBehaviour
{
    private CProfile _profile;
    private string gameID;

    [SerializeField]
    private string AndroidGameID = "YOUR_ANDROID_GAME_ID";

    [SerializeField]
    private string IOsGameID = "YOUR_IOS_GAME_ID";

    void Awake()
    {
        gameID = AndroidGameID;

        // The second argument is the SDK's test-mode flag, passed as false.
        Advertisement.Initialize(gameID, false);
    }

    void Start()
    {
        if (_profile == null)
        {
            GameObject _hProfileGO = GameObject.Find("Profile");
            _profile = _hProfileGO.GetComponent<CProfile>();
        }

        // getUnlockedPubli is the flag that the shop's remove-ads item sets, so a profile with
        // that item gets no ad here.
        if (!_profile.getUnlockedPubli())
        {
            ShowAd();
        }
    }

    public void ShowAd(string zone = "")
    {
        // An empty zone is turned into null, so isReady and Show are called with the SDK's default
        // zone.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.isReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    IEnumerator WaitForAd()
    {
        // The old time scale is kept for the restore at the end, and the first yield waits one
        // frame before isShowing is polled each frame.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}

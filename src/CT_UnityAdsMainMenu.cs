/*
 * Shows a rewarded video from the main menu and spends one award ticket when the video is watched
 * to the end. ShowRewardedAd requires a positive ticket count and a ready placement chosen by the
 * mute setting. It then disables social sign-in for the duration of the ad and hands
 * HandleShowResult to Advertisement.Show as the callback. The callback spends the ticket only on
 * Finished and turns social sign-in back on for every result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CT_UnityAdsMainMenu : MonoBehaviour
{
    public static CT_UnityAdsMainMenu MainMenuAds;

    void Start()
    {
        // Set in Start, so MainMenuAds is still null for any caller that runs before this
        // component has started.
        MainMenuAds = this;
    }

    public void ShowRewardedAd()
    {
        if (PlayerProperties.PlayerProp.AdsRewardTickets <= 0)
        {
            return;
        }

        if (!PlayerProperties.GAMEMUTED)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                // Turned on only when an ad is actually shown, because HandleShowResult is the
                // only place that turns it off again.
                LobbyButtons.LB.ToggleSocialSignIn(true);

                Debug.Log("ShowRewardedAd........................");
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show("rewardedVideo", options);
            }
        }
        else
        {
            if (Advertisement.IsReady("mutablerewardad"))
            {
                LobbyButtons.LB.ToggleSocialSignIn(true);

                Debug.Log("ShowRewardedAd mutableRewardAd........................");
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show("mutablerewardad", options);
            }
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        Debug.Log("Show ad Message: " + result);

        switch (result)
        {
            case ShowResult.Finished:

                // Only a fully watched ad spends a ticket; skipped and failed ads leave the count
                // unchanged.
                PlayFabControls.PFC.SpendAwardTicket("reward_Watched_Ad");
                break;

            case ShowResult.Skipped:

                Debug.Log(">>>>>>>>>>>>>>>>>>>>>> Ad was skipped");
                //do not reward
                break;

            case ShowResult.Failed:

                Debug.Log(">>>>>>>>>>>>>>>>>>>>>> Ad failed to show");
                //do not reward
                HelpBubbles.HB.ShowGenericMessage("Something went wrong with the ad. You may need to restart the app to reinitialize the service.");
                break;

            default:
                break;
        }

        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

}

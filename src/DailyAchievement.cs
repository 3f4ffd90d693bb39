/*
 * Drives the daily ranked-match challenge panel, showing either a countdown for a running
 * challenge or the wait until the next one. DisplayUserDailyAchStartTime or CheckPaidDailyStarted
 * read the PlayFab user data keys DPT and DPC and set the end time to the stored start plus
 * REWARD_INTERVAL_HOURS. They mark the challenge started while time remains and wins are below
 * MAX_PAID_WON. FixedUpdate then rewrites paidGameText each physics step from that state and from
 * PlayFabControls.PFC.multiWinsAwardTicket, and resets the challenge once its end time passes. All
 * countdowns are measured against DateTime.UtcNow.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PlayFab.ClientModels;
using PlayFab;
using PlayFab.Internal;
using PlayFab.Json;
using UnityEngine.EventSystems;

public class DailyAchievement : MonoBehaviour {

    [Header("Daily Reward Config")]
    [Tooltip("Number of hours for challenges")]
    public const int REWARD_INTERVAL_HOURS = 24;
    private bool paidDailyStarted = false;
    private int currentPaidWins = 0;
    private const int MAX_PAID_WON = 1;

    static System.Action<PlayFabError> kj;

    private System.DateTime SavedPaidEndTime = new System.DateTime();
    private System.DateTime SaveAwardTicket = new System.DateTime();

    public Text paidGameText;

    void Start () {
        if (CurrencySystem.PCPriceList.ContainsKey("reward_Daily_Ranked")) {
            string dailyRankVal = string.Empty;
            CurrencySystem.PCPriceList.TryGetValue("reward_Daily_Ranked", out dailyRankVal);
            if (string.IsNullOrEmpty(dailyRankVal)) {
                // An empty price still shows a reward label, as "+~".
                dailyRankVal = "~";
            }
            gameObject.transform.Find("Scroll View/Viewport/Content/PaidGame/Diamond/Text").GetComponent<Text>().text = "+" + dailyRankVal;
        }
    }

    void OnEnable () {
        // The diamond reward icon is visible only while a challenge is running.
        if (paidDailyStarted) {
            gameObject.transform.Find("Scroll View/Viewport/Content/PaidGame/Diamond").gameObject.SetActive(true);
        } else {
            if (PlayFabControls.PFC.multiWinsAwardTicket == 1) {
                paidGameText.text = "Start a ranked match to begin the Challenge.";
            }
            gameObject.transform.Find("Scroll View/Viewport/Content/PaidGame/Diamond").gameObject.SetActive(false);
        }
    }

    void FixedUpdate () {

        // Paid billboard
        if (paidDailyStarted) {
            if (!PaidTimeExpired) {
                // With 0 wins and 2h 5m 9s left this reads "(0/1) 02:05:09"; TimeSpan.Hours is
                // only the hour component, which stays under 24 for a 24-hour window.
                paidGameText.text = "(" + currentPaidWins + "/" + MAX_PAID_WON + ") " + string.Format("{0:00}:{1:00}:{2:00}", TimeUntilPaidExpires.Hours, TimeUntilPaidExpires.Minutes, TimeUntilPaidExpires.Seconds);
            } else {
                if (PlayFabControls.PFC.multiWinsAwardTicket == 1) {
                    // Clearing the end time to the default DateTime keeps PaidTimeExpired true
                    // until a new start time is loaded.
                    SavedPaidEndTime = new DateTime();
                    SetPaidDailyStarted(false);
                    PlayFabControls.PFC.ResetUserDailyAchPaidStartTime();
                    paidGameText.text = "Start a ranked match to begin the Challenge.";
                }
            }
        } else {

        // if ticket has already been awarded, start the 24 hour clock
            if (PlayFabControls.PFC.multiWinsAwardTicket < 1) {
            // if new 24 hours has not yet started
                if(!AwardTicketTimeExpired) {
                    paidGameText.text = "Next Challenge: " + string.Format("{0:00}:{1:00}:{2:00}", TimeUntilNextAwardTicket.Hours, TimeUntilNextAwardTicket.Minutes, TimeUntilNextAwardTicket.Seconds);
                } else {
                    // Once the wait has passed, setting the ticket value to 1 stops this countdown
                    // and lets OnEnable show the start prompt.
                    PlayFabControls.PFC.multiWinsAwardTicket = 1;
                    paidGameText.text = "Start a ranked match to begin the Challenge.";
                }
            }
        }
    }

    public void SetPaidDailyStarted(bool value) {
        paidDailyStarted = value;
        // Mirrors the flag into PlayerProperties.PlayerProp so code outside this panel sees the
        // same state.
        PlayerProperties.PlayerProp.paidDailyStarted = value;
    }

    public void ResetNextRewardTime() {
    }

    public void UpdateUserDailyAchStartTime () {
        GetPlayerCombinedInfoRequestParams infoRequestParams = new GetPlayerCombinedInfoRequestParams {
            GetUserData = true
        };
        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest {
            InfoRequestParameters = infoRequestParams,
            PlayFabId = PlayFabControls.PFC.PlayFabID
        };
        // On success the payload goes to DisplayUserDailyAchStartTime; errors are only logged, and
        // the current state stays unchanged.
        PlayFabClientAPI.GetPlayerCombinedInfo(request, GetPlayerCombinedInfoSuccess, error => {
            Debug.Log("UpdateUserDailyAchStartTime error: " + error.GenerateErrorReport());
        });
    }

    void GetPlayerCombinedInfoSuccess (GetPlayerCombinedInfoResult result) {
        DisplayUserDailyAchStartTime(result.InfoResultPayload);
    }

    /*
    * DPT = Daily Paid Time
    * DPC = Daily Paid Count
    */
    public void DisplayUserDailyAchStartTime (GetPlayerCombinedInfoResultPayload result) {
        // A DPT of "-1" is skipped just like a missing key; a missing DPC leaves currentPaidWins
        // at its previous value.
        if (result.UserData.ContainsKey("DPT") && result.UserData["DPT"].Value != "-1") {
            if (result.UserData.ContainsKey("DPC")) {
                int.TryParse(result.UserData["DPC"].Value, out currentPaidWins);
            }
            DateTime val = new DateTime();
            // If DPT fails to parse, val becomes DateTime.MinValue, so the computed end time is
            // long past and the expired branch resets the stored start.
            DateTime.TryParse(result.UserData["DPT"].Value, out val);
            SavedPaidEndTime = val;
            SavedPaidEndTime = SavedPaidEndTime.Add(new TimeSpan(REWARD_INTERVAL_HOURS, 0, 0));
            if (!PaidTimeExpired) {
                // A challenge already won MAX_PAID_WON times is reset through PlayFabControls
                // instead of being resumed.
                if (currentPaidWins >= MAX_PAID_WON) {
                    PlayFabControls.PFC.ResetUserDailyAchPaidStartTime();
                } else {
                    SetPaidDailyStarted(true);
                }
            } else {
                PlayFabControls.PFC.ResetUserDailyAchPaidStartTime();
            }
        }
    }

    public void CheckPaidDailyStarted (GetPlayerCombinedInfoResultPayload result) {
        // Parses the same way as DisplayUserDailyAchStartTime, but it only ever sets the started
        // flag and never resets the stored start time.
        if (result.UserData.ContainsKey("DPT") && result.UserData["DPT"].Value != "-1") {
            if (result.UserData.ContainsKey("DPC")) {
                int.TryParse(result.UserData["DPC"].Value, out currentPaidWins);
            }
            DateTime val = new DateTime();
            DateTime.TryParse(result.UserData["DPT"].Value, out val);
            SavedPaidEndTime = val;
            SavedPaidEndTime = SavedPaidEndTime.Add(new TimeSpan(REWARD_INTERVAL_HOURS, 0, 0));
            if (!PaidTimeExpired) {
                if (currentPaidWins < MAX_PAID_WON) {
                    SetPaidDailyStarted(true);
                }
            }
        }
    }

    // next 24 hour time, time unitl next day can be played
    public TimeSpan TimeUntilPaidExpires {
        get { return SavedPaidEndTime.Subtract(DateTime.UtcNow); }
    }
    public bool PaidTimeExpired {
        get { return TimeUntilPaidExpires <= TimeSpan.Zero; }
    }

    private DateTime GetNextRewardPaidTime () {
        return SavedPaidEndTime;
    }

    public void SetAwardTicketTime (DateTime awardTime) {
        // Setup timer to start new 24 hour cycle
        Debug.Log(";;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;; awardTime: " + awardTime + " awardTime.UTC: " + awardTime.ToUniversalTime());
        SaveAwardTicket = awardTime;
    }

    // next 24 hour time, time unitl next day can be played
    public TimeSpan TimeUntilNextAwardTicket {
        get { return SaveAwardTicket.Subtract(DateTime.UtcNow); }
    }
    public bool AwardTicketTimeExpired {
        // Until SetAwardTicketTime is called, SaveAwardTicket is the default DateTime, so this
        // reads as already expired.
        get { return TimeUntilNextAwardTicket <= TimeSpan.Zero; }
    }
}

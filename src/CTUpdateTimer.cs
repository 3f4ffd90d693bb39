/*
 * Counts down to rechargeTime and shows the remaining time as hours, minutes and seconds in a text
 * field. Each time the countdown reaches zero, it adds one play currency through MultiLobbyButtons
 * and sets the next deadline one minute later. It stops once the player's play currency reaches
 * MAX_PLAY_CURRENCY, and BeginTimer only starts it while the amount is below that cap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CTUpdateTimer : MonoBehaviour {

    public Text timerText;
    public DateTime rechargeTime;
    public bool beginTimer;

    /// <summary>
    /// This is the play currency cap; at or above it the timer neither starts nor keeps running.
    /// </summary>
    const int MAX_PLAY_CURRENCY = 2000;

    void FixedUpdate () 
    {
        if ( beginTimer )
        {
            // TimeSpan.Hours wraps at 24, so a span of a day or more shows only the leftover
            // hours. A span that has just passed zero can show negative parts for one step.
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", TimeUntilTimerExpires.Hours,
                                   TimeUntilTimerExpires.Minutes, TimeUntilTimerExpires.Seconds);
            if (TimerExpired)
            {
                Debug.Log("Play Currency Timer has finished, more currency in my bags");
                // The next deadline counts from now, not from the old deadline, so a long gap
                // still earns only one unit.
                rechargeTime = DateTime.UtcNow;
                rechargeTime = rechargeTime.AddMinutes(1);
                MultiLobbyButtons.MLB.IncrementPlayCurrency(1);

                //
                // Stop timer if we have the max amount
                //
                if (PlayerProperties.PlayerProp.myStats.playCurrency >= MAX_PLAY_CURRENCY)
                {
                    beginTimer = false;
                }
            }
        }
	}

    public void BeginTimer(DateTime reTime)
    {
        //
        // Check to see that we want our timer on
        //
        if (PlayerProperties.PlayerProp.myStats.playCurrency < MAX_PLAY_CURRENCY)
        {
            rechargeTime = reTime;
            beginTimer = true;
        }
    }

    public TimeSpan TimeUntilTimerExpires
    {
        get
        {
            // The span is measured against UtcNow, so rechargeTime is expected in UTC.
            return rechargeTime.Subtract(DateTime.UtcNow);
        }
    }

    public bool TimerExpired
    {
        get
        {
            return TimeUntilTimerExpires <= TimeSpan.Zero;
        }
    }


}

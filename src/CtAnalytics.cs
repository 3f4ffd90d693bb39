/*
 * Keeps one persistent component that sends Unity Analytics custom events. The CTA accessor finds
 * the instance in the scene on first use. Awake keeps the first instance across scene loads and
 * destroys any later duplicate. Each posting method may log or compute its data, but it sends the
 * event only when DebugMode is false, and DebugMode starts as true.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using System;

public class CtAnalytics : MonoBehaviour
{

    /// <summary>
    /// Backing field for CTA. Awake also sets it, so the scene lookup in CTA runs only before any
    /// instance has woken.
    /// </summary>
    static CtAnalytics cta = null;
    public string analyticString = string.Empty;
    public bool DebugMode = true;
    /// <summary>
    /// Holds the default DateTime value until something assigns it. PostCompletedFinalLevel
    /// measures elapsed time from it.
    /// </summary>
    public static DateTime datetimeCreated = new DateTime();
    // Singleton accessor	
    public static CtAnalytics CTA
    {
        get
        {
            if (!cta)
            {
                cta = FindObjectOfType(typeof(CtAnalytics)) as CtAnalytics;
                if (!cta)
                {
                    Debug.LogError(
                        "There needs to be one active PlayFabControls script on a GameObject in your scene.");
                }
            }
            return cta;
        }
    }

    // Ensure there is only one instance of this script	
    void Awake()
    {
        if (cta != null && cta != this)
        {
            // The duplicate is removed at once, so only the instance that registered first
            // survives later scene loads.
            DestroyImmediate(gameObject);
        }
        else
        {
            cta = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {

    }

    public void DoSOmething()
    {
        if (!DebugMode)
        {
            //use this for tracking progress
            Analytics.CustomEvent("LBTourney Complete Won", new Dictionary<string, object>
            {
                {"Tourney Level: ", LeaderBoardUI.LB.GetLBName()},
                {"Report: ", 9}
            });
        }
    }

    public void PostPotentialOrphanedAccount()
    {
        Debug.Log("PostPotentialOrphanedAccount: " + analyticString);
        if (!DebugMode)
        {
            //use this for tracking progress
            Analytics.CustomEvent("OrphanedAccount", new Dictionary<string, object>
            {
                {"AccountInfo: ", analyticString },
            });
        }
    }

    public void PostCompletedFinalLevel()
    {
        // Time elapsed since datetimeCreated. For example, a value set three days and twelve hours
        // earlier logs 3 for Days and sends 3.5 as TotalDays.
        TimeSpan timeSpan = System.DateTime.Now.Subtract(datetimeCreated);
        Debug.Log("Complete Time: " + timeSpan.Days +" days - datetimeCreated: "+datetimeCreated.ToShortDateString());
        if (!DebugMode)
        {
            //use this for tracking progress
            Analytics.CustomEvent("Completed Final Level", new Dictionary<string, object>
            {
                {"Complete Time: ", timeSpan.TotalDays.ToString()},
            });
        }
    }
}

// No analytics service is connected here: each event is written to the log with Debug.Log.
using UnityEngine;

/// <summary>
/// Names why currency was given (RewardReason) or spent (SpendReason). AnalyzeManager turns each
/// event call into one Debug.Log line. OnReward and OnSpend print the enum value's name, and the
/// other methods print their strings as passed.
/// </summary>
public enum RewardReason
{
    PassStage
}

public enum SpendReason
{
    UpgradeHP,
    UpgradeDamage,
    UpgradeExtraCoin,
    UpgradeOffice,
    HireEmployee
}

public class AnalyzeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until this object has woken, and a second AnalyzeManager
    /// would take its place.
    /// </summary>
    public static AnalyzeManager inst;

    void Awake()
    {
        inst = this;
    }

    public void OnEvent(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }

    public void OnBtnClicked(string btnName)
    {
        Debug.Log("Analytics button: " + btnName);
    }

    public void OnReward(int num, RewardReason reason, string currency)
    {
        Debug.Log("Analytics reward: " + num + " " + currency + " for " + reason);
    }

    public void OnSpend(int num, SpendReason reason, string currency)
    {
        Debug.Log("Analytics spend: " + num + " " + currency + " on " + reason);
    }

    public void OnBegin(string level)
    {
        Debug.Log("Analytics begin: " + level);
    }

    public void OnCompleted(string level)
    {
        Debug.Log("Analytics completed: " + level);
    }

    /// <summary>
    /// The reason follows one space, so an empty or null reason leaves a trailing space, which the
    /// battle test matches.
    /// </summary>
    public void OnFailed(string level, string reason)
    {
        Debug.Log("Analytics failed: " + level + " " + reason);
    }
}

using UnityEngine;

/// <summary>
/// Sign-in and achievements through Unity's Social API.
/// </summary>
public class GPGS : Singleton<GPGS>
{
    void Start()
    {
        Social.localUser.Authenticate(OnAuthenticated);
    }

    void OnAuthenticated(bool success)
    {
        if (success)
        {
            EventManager.SetGPGSLogIn();
        }
    }

    public void UnlockAchievement(string id)
    {
        Social.ReportProgress(id, 100.0, (bool success) => { });
    }
}

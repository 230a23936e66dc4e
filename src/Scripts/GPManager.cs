/*
 * Wraps Google Play Games as a singleton that survives scene loads: the first instance stays and
 * later copies destroy themselves. Start signs in unless the CancelAutomaticLogin pref is
 * non-zero, and achievement and score reports are dropped while signed out. The world rank is
 * fetched into rankString, which reads "..." until the callback arrives. A cloud restore, whether
 * from RestoreMyProgress or the saved-games screen, ends in ApplyCloudSave, which overwrites the
 * MySaves pref and has GeneralManager reload it.
 */
using UnityEngine;
using GooglePlayGames;

// The game's Google Play Games wrapper: sign-in, achievements, leaderboards, the world rank and the cloud save of "MySaves".
public class GPManager : MonoBehaviour
{
    public static GPManager Instance;

    private const string rankLeaderboardID = "LEADERBOARD_ID_PLACEHOLDER"; // total waves, reported by TotalWaveCount
    private string rankString = "...";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A duplicate returns here, so only the first instance is kept alive across scenes.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // GetInt gives 0 for a missing key, so a fresh install signs in automatically.
        if (PlayerPrefs.GetInt("CancelAutomaticLogin") == 0)
        {
            SignIn(null);
        }
    }

    private void SignIn(System.Action onSignedIn)
    {
        PlayGamesPlatform.Instance.Authenticate((success) =>
        {
            Debug.Log("GPManager sign-in: " + success);
            if (success)
            {
                // A successful sign-in clears the opt-out, turning automatic sign-in back on.
                PlayerPrefs.DeleteKey("CancelAutomaticLogin");
                if (onSignedIn != null)
                {
                    onSignedIn();
                }
            }
        });
    }

    public bool IsUserAuthenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public void ReportAchievementProgress(string id, double progress)
    {
        if (!IsUserAuthenticated())
        {
            return;
        }
        PlayGamesPlatform.Instance.ReportProgress(id, progress, (success) =>
        {
            Debug.Log("Achievement " + id + " " + progress + "%: " + success);
        });
    }

    public void ReportScore(string leaderboardId, long score)
    {
        if (!IsUserAuthenticated())
        {
            return;
        }
        PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, (success) =>
        {
            Debug.Log("Score " + score + " to " + leaderboardId + ": " + success);
        });
    }

    public void LoadRank()
    {
        rankString = "...";
        PlayGamesPlatform.Instance.LoadPlayerRank(rankLeaderboardID, (rank) =>
        {
            // A rank of zero or below shows as "N/A".
            rankString = rank > 0 ? rank.ToString() : "N/A";
        });
    }

    public string getRankString()
    {
        return rankString;
    }

    public void SaveToCloud()
    {
        string data = PlayerPrefs.GetString("MySaves");
        // With nothing saved locally, or while signed out, nothing is written.
        if (!IsUserAuthenticated() || string.IsNullOrEmpty(data))
        {
            return;
        }
        PlayGamesPlatform.Instance.WriteSavedGame(data, (success) =>
        {
            Debug.Log("SaveToCloud: " + success);
        });
    }

    public void RestoreMyProgress()
    {
        if (IsUserAuthenticated())
        {
            PlayGamesPlatform.Instance.ReadSavedGame(ApplyCloudSave);
        }
        else if (PlayerPrefs.GetInt("CancelAutomaticLogin") == 0)
        {
            SignIn(() => PlayGamesPlatform.Instance.ReadSavedGame(ApplyCloudSave));
        }
    }

    // The saved-games screen, for loading the cloud save by hand (signs in first if needed).
    public void showUI()
    {
        if (IsUserAuthenticated())
        {
            PlayGamesPlatform.Instance.ShowSelectSavedGameUI(ApplyCloudSave);
        }
        else
        {
            SignIn(() => PlayGamesPlatform.Instance.ShowSelectSavedGameUI(ApplyCloudSave));
        }
    }

    private void ApplyCloudSave(bool found, string data)
    {
        Debug.Log("RestoreMyProgress: " + (found ? "cloud save found" : "no cloud save"));
        // An empty or missing cloud save leaves the local MySaves as it is.
        if (found && !string.IsNullOrEmpty(data))
        {
            PlayerPrefs.SetString("MySaves", data);
            if (GeneralManager.Instance != null)
            {
                GeneralManager.Instance.LoadFromPrefs();
            }
        }
    }
}

/*
 * Initializes Play Games and activates it as the Social platform on start. It then signs the user
 * in and shows connectedMenu only if authentication succeeds.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GooglePlayGameServicesInitial : MonoBehaviour
{
    public GameObject connectedMenu;
    bool IsConnectedToGoogleServices = false;

    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        signIn();
    }

    void signIn()
    {
        // The callback runs when the sign-in attempt finishes, so the menu's visibility is set
        // then rather than during Start.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                connectedMenu.SetActive(true);
            }
            else
            {
                connectedMenu.SetActive(false);
            }

        });
    }

    /// <summary>
    /// Opens the leaderboard UI only for an authenticated user; otherwise nothing happens.
    /// </summary>
    public void ShowLeaderboardsUI()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_UI_ID");
        }
        else
        {
        }
    }
}

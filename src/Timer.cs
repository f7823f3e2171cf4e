/*
 * Counts survival time in t, which the enemy scripts read to pick their speeds, and uses time
 * windows to change wave sizes and enable extra objects. It keeps the best time per level in
 * PlayerPrefs. Each time the best is beaten, it saves the time locally, reports it to the
 * leaderboard and writes it to a Play Games saved game. On game over it plays a sound once and
 * animates the timer and buttons; on pause it animates the pause buttons.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

public class Timer : MonoBehaviour
{
    //Sounds
    public AudioClip gameOverSound;
    private AudioSource audioSource;
    /// <summary>
    /// Starts true so the first running frame clears it; the game-over sound then plays once each
    /// time gameOver becomes true.
    /// </summary>
    private bool gameOverSoundPlayed = true;

    //Objects to remove 
    public GameObject[] activable;

    // Text component to update in the scene
    public Text timerText;

    private float startTime;

    // Buttons panel
    public GameObject buttons;
    public GameObject buttonsPause;
    private bool buttonsActive;

    //Text for the high score
    public Text highScoreText;
    // Value of the higscore time
    private float highScore;
    //Recieve the time of the timer
    public float t;
    private float tpaused;

    private bool isSaving;
    private static Action<bool> pa;

    // Use this for initialization
    void Start()
    {
        // The SavedGame calls below need saved games enabled in this configuration. They also cast
        // Social.Active to PlayGamesPlatform, which holds only after PlayGamesPlatform.Activate
        // has run.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().
            EnableSavedGames().
         Build();

        PlayGamesPlatform.InitializeInstance(config);

        audioSource = GetComponent<AudioSource>();
        activable[0].SetActive(false);
        activable[1].SetActive(false);

        // A level with no stored value reads 0. The text shows whole minutes and seconds, so 125.4
        // becomes 02:05.
        highScore = PlayerPrefs.GetFloat(Application.loadedLevelName);
        highScoreText.text = "Top Time: " + Mathf.Floor(highScore / 60).ToString("00") + ":" + Mathf.Floor(highScore % 60).ToString("00");
    }

    // Update is called once per frame
    void Update()
    {
        if (!Enemies.gameOver)
        {
            if (gameOverSoundPlayed)
            {
                gameOverSoundPlayed = false;

            }
            if (!Enemies.pause)
            {
                // Each window lasts five seconds and repeats its change on every frame inside it;
                // times between windows change nothing. Wave is a class, so a new count also
                // reaches a SpawnWave loop that is already running.
                if (t > 0 && t < 5)
                {
                    GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>().waves[0].count = 7;
                }
                else if (t > 30 && t < 35)
                {
                    activable[0].SetActive(true);
                }
                else if (t > 40 && t < 45)
                {
                    GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>().waves[0].count = 10;
                    activable[1].SetActive(true);
                }

                else if (t > 60 && t < 65)
                {
                    // activable[0] is enabled from 30 seconds and must carry its own SpawnPoint.
                    activable[0].GetComponent<SpawnPoint>().waves[0].count = 8;
                    GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>().waves[0].count = 3;
                }

                // Resuming clears buttonsActive and resets the timer animation, so the pause or
                // game-over buttons can animate again.
                if (buttonsActive)
                {
                    buttonsActive = false;
                    GameObject.Find("Timer").GetComponent<Animator>().SetBool("TimerGameOver", false);
                }

                t += Time.deltaTime;
                string minutes = Mathf.Floor(t / 60).ToString("00");
                string seconds = Mathf.Floor(t % 60).ToString("00");
                timerText.text = "Time: " + minutes + ":" + seconds;
                if (t > highScore)
                {
                    // Once t passes the best time, this runs every frame and stores t rounded to
                    // hundredths: 61.237 becomes 61.24.
                    highScore = Mathf.Round(t * 100f) / 100f;
                    highScoreText.text = "Top Time: " + Mathf.Floor(highScore / 60).ToString("00") + ":" + Mathf.Floor(highScore % 60).ToString("00");
                    Save();
                }

            }
        }

        // Buttons animation
        if (Enemies.pause && !buttonsActive)
        {
            buttonsPause.GetComponent<Animator>().SetBool("ButtonsOut", true);
            buttonsActive = true;
        }

        if (Enemies.gameOver)
        {
            if (!gameOverSoundPlayed)
            {
                audioSource.PlayOneShot(gameOverSound, 1.7F);
                gameOverSoundPlayed = true;

            }
            if (!buttonsActive)
            {
                GameObject.Find("Timer").GetComponent<Animator>().SetBool("TimerGameOver", true);
                buttons.GetComponent<Animator>().SetBool("ButtonsOut", true);
                buttonsActive = true;
            }
        }
    }
    // Guardar la información
    void Save()
    {
        // The leaderboard receives t in milliseconds, so 61.5 s becomes 61500.
        ReportScore();
        print((int)(t * 1000));
        PlayerPrefs.SetFloat(Application.loadedLevelName, highScore);
        PlayerPrefs.Save();

        OpenSave(true);
        print("saved");
    }

    //Google play actualize de record in global ranking
    public void ReportScore()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore((long)(t * 1000), "LEADERBOARD_ID", (bool success) =>
            {
                Debug.Log("SCORE REPORTED!");
            });

        }
    }

    /// <summary>
    /// The cloud payload is the best time as text in the invariant float format, so that a device
    /// with another decimal separator reads the same value. LoadSaveString parses it the same way.
    /// </summary>
    string GetSaveString()
    {
        return highScore.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    void LoadSaveString(string save)
    {
        // Only PlayerPrefs is updated, not highScore, so a loaded value appears from the next
        // Start. float.Parse throws on text that is not a number.
        PlayerPrefs.SetFloat(Application.loadedLevelName, float.Parse(save, System.Globalization.CultureInfo.InvariantCulture));

    }

    public void OpenSave(bool saving)
    {
        Debug.Log("Open Save");

        if (Social.localUser.authenticated)
        {
            // isSaving is kept in a field because SaveGameOpened reads it when the open completes;
            // opening again before then overwrites it. Conflicts are settled by keeping the copy
            // with the longest playtime.
            isSaving = saving;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("FingersvsZomibes", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SaveGameOpened);
        }
    }

    void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
                // The payload is the ASCII bytes of GetSaveString, and SaveRead decodes it the
                // same way before parsing.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(GetSaveString());

                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                SavedGameMetadataUpdate update = builder.WithUpdatedDescription("Saved at " + DateTime.Now.ToString()).Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(meta, update, data, SaveUpdate);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(meta, SaveRead);
            }
        }
    }

    void SaveRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            string save = System.Text.Encoding.ASCII.GetString(data);

            LoadSaveString(save);

        }

    }

    void SaveUpdate(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {

        Debug.Log(status);
    }
}

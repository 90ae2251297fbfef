/*
 * Runs a level scene. It fades the screen in and finds which Level is active, either from
 * CampaignManager or from this object's indices. It fades the level title in and out, sends Escape
 * to the menu and starts a restart countdown on R. resetIn holds the countdown, and the scene
 * reloads once it drops to zero or below. CompleteLevel fades out, waits, then passes control to
 * CampaignManager.FinishLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelInGameManager : MonoBehaviour
{
    public static LevelInGameManager Instance;

    public int campaignID;
    public int levelID;

    Level level;

    /// <summary>
    /// Negative infinity means no reset is pending. It fails both the countdown test and the reload
    /// test.
    /// </summary>
    float resetIn = float.NegativeInfinity;


    // Use this for initialization
    void Start ()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        Utility.ScreenFader.FadeIn(3f, Color.black);

        // The level picked in the menu takes priority. When the scene is opened directly, the
        // inspector indices are used and the result is saved as the active level.
        if (CampaignManager.Instance.activeLevel != null)
        {
            level = CampaignManager.Instance.activeLevel;
        }
        else
        {
            GetLevel();
            CampaignManager.Instance.activeLevel = level;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The title stays visible until one second after levelNameShowDuration. For example, with
        // 5 it shows for 6 seconds, and the curve gets values past 1 in the final second.
        if (level != null && Time.timeSinceLevelLoad < GameManager.Instance.levelNameShowDuration + 1)
        {
            GameManager.Instance.g_levelName.gameObject.SetActive(true);
            GameManager.Instance.g_levelName.text = level.title;
            Color a = GameManager.Instance.g_levelName.color;
            GameManager.Instance.g_levelName.color = Color.Lerp(new Color(a.r, a.g, a.b, 0), new Color(a.r, a.g, a.b, 1), GameManager.Instance.levelNameAlphaCurve.Evaluate(Time.timeSinceLevelLoad / GameManager.Instance.levelNameShowDuration));
        }
        else if (GameManager.Instance.g_levelName.gameObject.activeInHierarchy)
        {
            GameManager.Instance.g_levelName.gameObject.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("menu");
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetLevel(3);
        }

        if(resetIn > 0)
        {
            resetIn -= Time.deltaTime;
            GameManager.Instance.g_resetText.gameObject.SetActive(true);
            // The cast truncates, so a resetIn of 2.4 shows "RESTART IN 3...".
            GameManager.Instance.g_resetText.text = "RESTART IN " + ((int)resetIn + 1) + "...";
        }
        else
        {
            GameManager.Instance.g_resetText.gameObject.SetActive(false);
        }

        // The reload fires on the first frame the countdown reaches zero or below. ResetLevel(0)
        // sets resetIn to 0, which skips the label and reloads in the same Update.
        if (resetIn > -10 && resetIn <= 0)
        {
            ResetLevelNow();
        }


    }

    bool completed;
    /// <summary>
    /// The completed flag stops repeated calls from starting more fade-and-finish coroutines.
    /// </summary>
    public void CompleteLevel()
    {
        if (completed)
        {
            return;
        }

        completed = true;
        StartCoroutine(DelayedCompleteLevel());
    }

    IEnumerator DelayedCompleteLevel()
    {
        // The 2.8 second fade ends before the 3 second wait, so the screen is black when the next
        // scene loads.
        Utility.ScreenFader.FadeOut(2.8f, Color.black);

        yield return new WaitForSeconds(3);

        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.isControllable = false;
        }

        CampaignManager.Instance.FinishLevel();
    }

    public void ResetLevel(float time = 0)
    {
        Utility.ScreenFader.FadeOut(time, Color.black);
        resetIn = time;
    }

    public void ResetLevelNow()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
    }


    void GetLevel()
    {
        // Indices out of range leave level null, and the title is then never shown.
        if (level == null && campaignID >= 0 && campaignID < CampaignManager.Instance.campaigns.Count && levelID >= 0 && levelID < CampaignManager.Instance.campaigns[campaignID].levels.Count)
        {
            level = CampaignManager.Instance.campaigns[campaignID].levels[levelID];
        }
    }

}

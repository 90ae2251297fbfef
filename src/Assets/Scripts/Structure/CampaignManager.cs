/*
 * Collects the Campaign children under "Campaigns", remembers the active level, and advances to
 * the next level when one is finished. Only the first instance to start becomes Instance and
 * builds the list. Later instances return early.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CampaignManager : MonoBehaviour
{
    public static CampaignManager Instance;
    public List<Campaign> campaigns;
    public Level activeLevel;

    Transform campaignContainer;

    // Use this for initialization
    void Start ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            return;
        }

        campaignContainer = transform.FindChild("Campaigns");
        UpdateList();
    }

    public void UpdateList()
    {
        if (campaignContainer == null)
        {
            campaignContainer = transform.FindChild("Campaigns");
            if (campaignContainer == null)
                return;
        }

        campaigns = new List<Campaign>();
        for(int x = 0; x < campaignContainer.childCount; x++)
        {
            Campaign campaign = campaignContainer.GetChild(x).GetComponent<Campaign>();

            if(campaign != null)
            {
                campaigns.Add(campaign);
                // Builds each campaign's level list right away, so indexed lookups work before
                // that campaign's own Start runs.
                campaign.UpdateList();
            }
        }
    }

    public void FinishLevel()
    {
        bool backToMenu = true;
        if (activeLevel != null && activeLevel.campaign != null)
        {
            // The next level is looked up by position. For example, finishing level 2 of 4 stores
            // the unlock key for index 3, marks it unlocked and loads it. Finishing the last level
            // falls through to the menu.
            int index = activeLevel.campaign.levels.IndexOf(activeLevel);
            if (index + 1 < activeLevel.campaign.levels.Count)
            {
                PlayerPrefs.SetInt("C01L" + (index + 1), 1);
                PlayerPrefs.Save();
                activeLevel.campaign.levels[index + 1].unlocked = true;
                // The unlock flag is set first so that StartLevel's lock check lets the level
                // load.
                activeLevel.campaign.levels[index + 1].StartLevel();
                backToMenu = false;
            }
        }

        if (backToMenu)
        {
            BackToMenu();
        }
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene("menu");
    }
}

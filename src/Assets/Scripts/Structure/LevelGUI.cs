/*
 * A menu entry for one level, found by campaign and level index through CampaignManager. It shows
 * the title and icon and makes the button clickable only when the level is unlocked. Lookup waits
 * for two frame ends, but UpdateGUI also resolves the level itself when CampaignGUI calls it
 * earlier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelGUI : MonoBehaviour
{
    public int campaignID;
    public int levelID;
    public Transform g_content;
    public Text g_title;
    public Image g_icon;
    public Button g_button;
    Level level;

    void Start ()
    {
        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        GetLevel();
    }

    void GetLevel()
    {
        if (level == null && campaignID >= 0 && campaignID < CampaignManager.Instance.campaigns.Count && levelID >= 0 && levelID < CampaignManager.Instance.campaigns[campaignID].levels.Count)
        {
            level = CampaignManager.Instance.campaigns[campaignID].levels[levelID];
        }

        // The back-link lets the Level reach its menu entry.
        if (level != null)
        {
            level.levelGUI = this;
        }
    }

    public void UpdateGUI()
    {
        if (level == null)
        {
            GetLevel();
            // If no level can be resolved, the entry's content is hidden.
            if (level == null)
            {
                g_content.gameObject.SetActive(false);
                return;
            }
        }

        if(g_content != null)
        {
            g_content.gameObject.SetActive(true);
        }
        else
        {
            return;
        }

        if (g_title != null)
        {
            g_title.text = level.title;
        }

        if(g_icon != null)
        {
            g_icon.sprite = level.icon;
        }

        if(g_button != null)
        {
            g_button.interactable = level.unlocked;
        }
    }

    /// <summary>
    /// Passes a click on to the level. Level.StartLevel refuses the click if the level is locked.
    /// </summary>
    public void StartLevel()
    {
        if (level != null)
        {
            level.StartLevel();
        }
    }
}

/*
 * Fills a menu panel for the campaign chosen by campaignID: background, title, and the LevelGUI
 * children under "Levels", each told to refresh. The lookup waits until the end of the first
 * frame, after CampaignManager's Start has built its campaign list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CampaignGUI : MonoBehaviour
{
    public int campaignID;
    Campaign campaign;

    public Image g_background;
    public Text g_title;
    public List<LevelGUI> levels;

    Transform levelContainer;

    void Start()
    {
        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForEndOfFrame();

        // An out-of-range ID leaves campaign null. The panel then keeps its inspector visuals, but
        // the level entries are still collected and refreshed.
        if(campaign == null && campaignID >= 0 && campaignID < CampaignManager.Instance.campaigns.Count)
        {
            campaign = CampaignManager.Instance.campaigns[campaignID];
        }

        levelContainer = transform.FindChild("Levels");
        UpdateList();
    }

    public void UpdateList()
    {
        if(campaign != null)
        {
            if(g_background != null)
            {
                g_background.sprite = campaign.background;
            }

            if(g_title != null)
            {
                g_title.text = campaign.title;
            }
        }

        if (levelContainer == null)
        {
            levelContainer = transform.FindChild("Levels");
            if (levelContainer == null)
                return;
        }

        // The list is rebuilt on each call, in child order.
        levels = new List<LevelGUI>();
        for(int x = 0; x < levelContainer.childCount; x++)
        {
            LevelGUI levelGUI = levelContainer.GetChild(x).GetComponent<LevelGUI>();

            if (levelGUI != null)
            {
                levels.Add(levelGUI);
            }
        }

        UpdateLevels();
    }

    /// <summary>
    /// Refreshes the entries without scanning the children again, for example after unlock flags
    /// change.
    /// </summary>
    public void UpdateLevels()
    {
        for (int a = 0; a < levels.Count; a++)
        {
            levels[a].UpdateGUI();
        }
    }
}

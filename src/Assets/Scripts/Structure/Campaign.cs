/*
 * Holds a campaign's title, background and ordered levels, taken from its child named "Levels". On
 * Start it restores each level's unlock flag from PlayerPrefs. Index 0 is never read or written
 * here, so the first level keeps its inspector value. LeftShift+R locks, and LeftShift+U unlocks,
 * every level from index 1 on, both in memory and in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Campaign : MonoBehaviour
{
    public string title;
    public Sprite background;
    public List<Level> levels;
    Transform levelContainer;

    // Use this for initialization
    void Start()
    {
        levelContainer = transform.FindChild("Levels");
        UpdateList();

        for (int a = 1; a < levels.Count; a++)
        {
            // The key is a fixed prefix plus the level index, and any non-zero value means
            // unlocked. CampaignManager.FinishLevel writes the same key form.
            levels[a].unlocked = PlayerPrefs.GetInt("C01L" + a, 0) == 0 ? false : true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
        {
            for (int a = 1; a < levels.Count; a++)
            {
                levels[a].unlocked = false;
                PlayerPrefs.SetInt("C01L" + a, 0);
                PlayerPrefs.Save();
            }
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.U))
        {
            for (int a = 1; a < levels.Count; a++)
            {
                levels[a].unlocked = true;
                PlayerPrefs.SetInt("C01L" + a, 1);
                PlayerPrefs.Save();
            }
        }
    }

    public void UpdateList()
    {
        if(levelContainer == null)
        {
            levelContainer = transform.FindChild("Levels");
            if (levelContainer == null)
                return;
        }

        // Rebuilds the list in child order and links each level back to this campaign, so
        // FinishLevel can find the next level.
        levels = new List<Level>();
        for (int x = 0; x < levelContainer.childCount; x++)
        {
            Level level = levelContainer.GetChild(x).GetComponent<Level>();

            if(level != null)
            {
                level.campaign = this;
                levels.Add(level);
            }
        }
    }
}

/*
 * Describes one level: title, icon, scene name and unlock flag. StartLevel records this level as
 * active in CampaignManager and loads its scene. It refuses locked levels unless ignoreUnlocked is
 * true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    public bool unlocked;
    public string title;
    public Sprite icon;
    public string sceneName;

    public Campaign campaign;
    public LevelGUI levelGUI;

    public void StartLevel(bool ignoreUnlocked = false)
    {
        if (!ignoreUnlocked && !unlocked)
        {
            return;
        }

        CampaignManager.Instance.activeLevel = this;
        SceneManager.LoadScene(sceneName);
    }
}

/*
 * Drives the main menu. On start it fades the screen in from black, hides the level texts held by
 * GameManager, and closes the campaign and credits panels. The button handlers then open either
 * panel, refresh the campaign's level list, close both panels, or quit.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

    public static MenuManager Instance;

    public CampaignGUI campaign;
    public Transform credits;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // De zaciemnij ekran
        Utility.ScreenFader.FadeIn(3f, Color.black);

        // Zrób porządek
        GameManager.Instance.g_resetText.gameObject.SetActive(false);
        GameManager.Instance.g_levelName.gameObject.SetActive(false);
        
        campaign.gameObject.SetActive(false);
        credits.gameObject.SetActive(false);
    }

    public void ButtonPlay()
    {
        campaign.gameObject.SetActive(true);
        // The level list is refreshed every time the panel opens, not just once.
        campaign.UpdateLevels();
    }

    public void ButtonCredits()
    {
        credits.gameObject.SetActive(true);
    }

    public void ButtonBack()
    {
        campaign.gameObject.SetActive(false);
        credits.gameObject.SetActive(false);
    }

    public void ButtonQuit()
    {
        Application.Quit();
    }

}

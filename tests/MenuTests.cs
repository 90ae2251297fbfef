using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utility;
using Xunit;

// The start: boot, the menu, starting levels, the progress keys and the screen fader.
public class MenuTests : GameTest
{
    [Fact]
    public void Boot_gathers_the_campaign_reads_the_saved_progress_and_keeps_its_managers_across_scenes()
    {
        File.WriteAllText(PlayerPrefs.path, "C01L2=1\n");
        Host.Boot();
        GameManager game = GameManager.Instance;
        CampaignManager campaigns = CampaignManager.Instance;
        ScreenFader fader = ScreenFader.Instance;
        Campaign campaign = Assert.Single(campaigns.campaigns);
        Assert.Equal(new[] { "level1", "level2", "level3" }, campaign.levels.Select(l => l.sceneName));
        Assert.Equal(new[] { true, false, true }, campaign.levels.Select(l => l.unlocked));
        Assert.All(campaign.levels, l => Assert.Same(campaign, l.campaign));

        Run("click Play", "wait 0.02", "click Level1", "wait 0.1", "wait 0.02 Escape", "wait 0.1");

        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Same(game, GameManager.Instance);
        Assert.Same(campaigns, CampaignManager.Instance);
        Assert.Same(fader, ScreenFader.Instance);
        Assert.Single(Engine.Hierarchy(), g => g.name == "GameManager");
    }

    [Fact]
    public void The_menu_fades_in_and_its_buttons_show_and_hide_the_campaign_and_the_credits()
    {
        Assert.InRange(ScreenFader.Instance.image.color.a, 0.95f, 1);
        Assert.False(GameManager.Instance.g_levelName.gameObject.activeSelf);
        Assert.False(GameManager.Instance.g_resetText.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Campaign"));
        Assert.Null(GameObject.Find("Credits").GetComponent<Text>());

        string screen = Run("click Play", "wait 0.04", "show");

        Assert.Contains("Title (0.00, 0.00, 0.00) \"Campaign 1\"", screen);
        Assert.Contains("\"The Lever\"", screen);
        Assert.Contains("\"Moving Parts\"", screen);
        Assert.True(Find<Button>("Level1").interactable);
        Assert.False(Find<Button>("Level2").interactable);
        Assert.False(Find<Button>("Level3").interactable);

        Assert.Contains("\"A 2.5D platformer.", Run("click Credits", "show"));
        Run("click Back");
        Assert.Null(GameObject.Find("Campaign"));
        Assert.Null(GameObject.Find("Text"));

        Run("click Quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void An_unlocked_level_starts_and_a_locked_one_does_not()
    {
        Run("click Play", "wait 0.02", "click Level2", "wait 0.04");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Level locked = CampaignManager.Instance.campaigns[0].levels[1];
        locked.StartLevel();
        Run("wait 0.04");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        Run("click Level1", "wait 0.04");

        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Assert.Equal("The Lever", CampaignManager.Instance.activeLevel.title);
    }

    [Fact]
    public void Shift_U_unlocks_and_Shift_R_locks_the_levels_and_a_restart_keeps_what_was_saved()
    {
        Run("wait 0.02 U", "wait 0.02 LeftShift U");
        Assert.All(CampaignManager.Instance.campaigns[0].levels, l => Assert.True(l.unlocked));

        Host.Boot();
        Assert.All(CampaignManager.Instance.campaigns[0].levels, l => Assert.True(l.unlocked));
        Run("wait 0.02 LeftShift R");
        Host.Boot();

        Assert.Equal(new[] { true, false, false }, CampaignManager.Instance.campaigns[0].levels.Select(l => l.unlocked));
    }

    [Fact]
    public void The_fader_fades_in_from_black_and_out_to_black_along_its_curve()
    {
        Image fader = ScreenFader.Instance.image;
        Run("wait 1.5");
        Near(0.5f, fader.color.a, 0.02f);
        Run("wait 1.5");
        Near(0, fader.color.a, 0.01f);

        ScreenFader.Instance.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.9f), new Keyframe(1, 1));
        ScreenFader.FadeOut(2, Color.black);
        Run("wait 1");
        Near(0.9f, fader.color.a, 0.02f);
        Run("wait 1.1");
        Near(1, fader.color.a, 0.01f);
    }
}

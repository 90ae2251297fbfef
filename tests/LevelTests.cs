using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utility;
using Xunit;

// The levels: the in-level manager, the player, the items, the traps and the cutscene.
public class LevelTests : GameTest
{
    static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    // Around z, from -180 to 180.
    static float Angle(Transform t)
    {
        float angle = t.localRotation.eulerAngles.z;
        return angle > 180 ? angle - 360 : angle;
    }

    [Fact]
    public void A_level_shows_its_title_along_the_curve_restarts_on_R_and_goes_to_the_menu_on_Escape()
    {
        Play(1);
        Text title = GameManager.Instance.g_levelName;
        Run("wait 0.48");
        Assert.Equal("The Lever", title.text);
        Near(0.5f, title.color.a, 0.05f);
        Run("wait 2");
        Near(1, title.color.a, 0.01f);
        Run("wait 3.6");
        Assert.False(title.gameObject.activeSelf);

        LevelInGameManager manager = LevelInGameManager.Instance;
        Assert.Contains("ResetText (0.00, 0.00, 0.00) \"RESTART IN 3...\"", Run("wait 0.02 R", "show"));
        Run("wait 1.5");
        Assert.Equal("RESTART IN 2...", GameManager.Instance.g_resetText.text);
        Near(0.5f, ScreenFader.Instance.image.color.a, 0.05f);
        Assert.Same(manager, LevelInGameManager.Instance);
        Run("wait 1.6");
        Assert.Equal("level1", Scene);
        Assert.NotSame(manager, LevelInGameManager.Instance);
        Assert.False(GameManager.Instance.g_resetText.gameObject.activeSelf);

        Run("wait 0.02 Escape", "wait 0.02");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void The_player_runs_turns_stops_at_a_wall_and_jumps_twice_at_most_in_the_air_and_not_under_a_ceiling()
    {
        Play(1);
        PlayerController player = PlayerController.Instance;
        Rigidbody body = player.GetComponent<Rigidbody>();
        Run("wait 1 RightArrow");
        Near(3, player.transform.position.x, 0.1f);
        Near(90, player.anim.transform.rotation.eulerAngles.y, 0.1f);
        Assert.Equal(3f, player.anim.parameters["RunSpeed"]);
        Run("wait 0.5 LeftArrow");
        Near(270, player.anim.transform.rotation.eulerAngles.y, 0.1f);
        Run("wait 3 RightArrow");
        Assert.True(player.isWallAtFront);
        Near(5.25f, player.transform.position.x, 0.01f);

        Run("wait 0.02 Space", "wait 0.2");
        Assert.False(player.isGrounded);
        Assert.Equal(false, player.anim.parameters["IsGrounded"]);
        Assert.Equal(true, player.anim.parameters["Jump"]);
        Run("wait 0.02 Space");
        Assert.Equal(5, body.velocity.y);
        Run("wait 0.1", "wait 0.02 Space");
        Assert.Equal(5, body.velocity.y);
        Run("wait 0.1", "wait 0.02 Space");
        Assert.InRange(body.velocity.y, 0, 4.5f);
        Assert.InRange((float)player.anim.parameters["VelocityY"], 0, 4.5f);
        Run("wait 2");
        Assert.True(player.isGrounded);
        GameManager.Instance.wallMask = 0;
        Run("wait 0.02");
        Assert.True(player.isGrounded);
        GameManager.Instance.wallMask = 1 << Scenes.Solid;

        Run("wait 3.1 LeftArrow", "wait 0.02 Space");
        Assert.True(player.isCeiling);
        Assert.True(body.velocity.y <= 0);
    }

    [Fact]
    public void E_uses_only_the_items_within_reach_that_the_player_may_use()
    {
        Play(1);
        II_Lever lever = Find<II_Lever>("Lever");
        Run("wait 0.02 E");
        Assert.Equal(0, lever.state);
        Run("wait 0.5 RightArrow", "wait 0.02 E");
        Assert.Equal(1, lever.state);
        lever.canBeUsedByPlayer = false;
        Run("wait 0.02 E");
        Assert.Equal(1, lever.state);
    }

    [Fact]
    public void The_lever_turns_its_handle_and_opens_and_closes_the_door_which_slides_and_plays_its_sound()
    {
        Play(1);
        II_Door door = Find<II_Door>("Door");
        Transform model = door.m_door.transform;
        Transform handle = Find<II_Lever>("Lever").m_lever.transform;
        Run("wait 0.5 RightArrow", "wait 0.02 E", "wait 0.1");
        Assert.True(door.open);
        Assert.InRange(model.position.y, 0.3f, 2.7f);
        Run("wait 1");
        Near(3, model.position.y, 0.01f);
        Near(40, handle.localRotation.eulerAngles.x, 0.5f);
        Assert.Equal(1, Count("sound door"));
        Assert.Equal(1, Count("sound lever"));

        Run("wait 0.02 E", "wait 1.1");
        Assert.False(door.open);
        Near(0, model.position.y, 0.01f);
        Near(320, handle.localRotation.eulerAngles.x, 0.5f);
        Assert.Equal(2, Count("sound door"));
    }

    [Fact]
    public void The_door_toggles_on_null_or_other_data_follows_a_bool_and_reads_an_int_as_toggle_close_or_open()
    {
        Play(1);
        II_Door door = Find<II_Door>("Door");
        List<bool> states = new List<bool>();
        foreach (object data in new object[] { null, "x", true, true, false, -1, 0, 0, 7 })
        {
            door.UseItem(data);
            states.Add(door.open);
        }
        Assert.Equal(new[] { true, false, true, true, false, true, false, false, true }, states);
        Assert.Equal(7, Count("sound door"));
    }

    [Fact]
    public void A_lever_with_three_sub_states_goes_up_and_back_down_firing_the_entry_of_each_state()
    {
        Play(1);
        II_Lever lever = Find<II_Lever>("Lever");
        II_Door door = Find<II_Door>("Door");
        lever.subStates = 3;
        List<int> states = new List<int>();
        List<bool> open = new List<bool>();
        for (int i = 0; i < 5; i++)
        {
            lever.UseItem(null);
            states.Add(lever.state);
            open.Add(door.open);
        }
        Assert.Equal(new[] { 1, 2, 1, 0, 1 }, states);
        Assert.Equal(new[] { true, true, true, false, true }, open);
    }

    [Fact]
    public void Reaching_the_end_fades_out_then_takes_control_away_and_unlocks_saves_and_loads_the_next_level()
    {
        Play(1);
        PlayerController player = PlayerController.Instance;
        Run("wait 0.5 RightArrow", "wait 0.02 E", "wait 1", "wait 2.5 RightArrow", "wait 1.2");
        Assert.Equal("level1", Scene);
        Assert.True(player.isControllable);
        Assert.InRange(ScreenFader.Instance.image.color.a, 0.4f, 0.9f);
        Assert.False(File.Exists(PlayerPrefs.path));

        Run("wait 1.6");

        Assert.Equal("level2", Scene);
        Assert.False(player.isControllable);
        Assert.Contains("C01L1=1", File.ReadAllText(PlayerPrefs.path));
        Level next = CampaignManager.Instance.campaigns[0].levels[1];
        Assert.True(next.unlocked);
        Assert.Same(next, CampaignManager.Instance.activeLevel);
    }

    [Fact]
    public void Touching_the_spikes_takes_control_away_and_restarts_the_level_after_3_s()
    {
        Play(2);
        PlayerController player = PlayerController.Instance;
        for (int frame = 0; frame < 500 && player.isControllable; frame++)
        {
            Run("wait 0.02 RightArrow");
        }
        Assert.False(player.isControllable);
        Run("wait 2.9");
        Assert.Same(player, PlayerController.Instance);
        Assert.Equal("RESTART IN 1...", GameManager.Instance.g_resetText.text);

        Run("wait 0.2");

        Assert.Equal("level2", Scene);
        Assert.NotSame(player, PlayerController.Instance);
        Assert.True(PlayerController.Instance.isControllable);
        Near(0, PlayerController.Instance.transform.position.x, 0.01f);
    }

    [Fact]
    public void The_mover_pauses_travels_and_bounces_carrying_the_player_who_jumped_through_it_from_below()
    {
        Play(2);
        Transform platform = GameObject.Find("Platform").transform;
        Transform player = PlayerController.Instance.transform;
        Run("wait 2.66 RightArrow", "wait 0.02 Space");
        Assert.Null(GameObject.Find("Colliders"));
        Run("wait 0.4", "wait 0.02 Space", "wait 0.8");
        Assert.NotNull(GameObject.Find("Colliders"));
        Near(8, platform.position.x, 0.001f);
        Near(2, player.position.y, 0.01f);

        Run("wait 1.1");
        Near(11, platform.position.x, 0.2f);
        Run("wait 1");
        Near(14, platform.position.x, 0.001f);
        Near(13.98f, player.position.x, 0.05f);
        Near(2, player.position.y, 0.01f);
        Run("wait 6");
        Near(8, platform.position.x, 0.001f);
        Near(7.98f, player.position.x, 0.05f);
    }

    [Fact]
    public void The_mover_goes_to_a_checkpoint_on_0_or_more_toggles_on_minus_1_or_other_data_starts_on_minus_2_and_stops_on_other_negatives()
    {
        Play(2);
        II_Mover mover = Find<II_Mover>("Mover");
        mover.UseItem(5);
        Assert.Equal(1, mover.nextCP);
        mover.UseItem(0);
        Assert.Equal(0, mover.nextCP);
        List<bool> inUse = new List<bool>();
        foreach (object data in new object[] { -1, -1, -3, -2, -2, "x", null })
        {
            mover.UseItem(data);
            inUse.Add(mover.inUse);
        }
        Assert.Equal(new[] { false, true, false, true, true, false, true }, inUse);
    }

    [Fact]
    public void A_mover_that_disables_at_the_end_of_travel_stays_at_the_checkpoint_it_reaches()
    {
        Play(2);
        II_Mover mover = Find<II_Mover>("Mover");
        mover.disableAtTheEndOfTravel = true;
        Run("wait 6.1");
        Assert.False(mover.inUse);
        Near(14, mover.platform.position.x, 0.1f);
        Run("wait 4");
        Near(14, mover.platform.position.x, 0.1f);
    }

    [Fact]
    public void The_rotor_eases_in_the_pendulum_swings_and_bounces_and_the_track_moves_its_spikes_with_their_sounds()
    {
        Play(2);
        Transform blades = GameObject.Find("Blades").transform;
        Transform arm = GameObject.Find("Arm").transform;
        string screen = Run("wait 0.98", "show");
        Near(45, Angle(blades), 2);
        Near(0, Angle(arm), 2);
        Near(24.5f, Position("Spikes").x, 0.1f);
        Assert.Contains("Rotor (17.00, 4.00, 0.00) playing", screen);
        Assert.Contains("Pendulum (20.00, 6.00, 0.00) playing", screen);
        Assert.Contains("Track (24.00, 0.00, 0.00) playing", screen);
        Assert.Equal(0, Count("sound bounce"));

        Run("wait 1");
        Near(135, Angle(blades), 2);
        Near(45, Angle(arm), 2);
        Near(23, Position("Spikes").x, 0.1f);
        Run("wait 0.04");
        Assert.Equal(1, Count("sound bounce"));
        Run("wait 1.96");
        Near(-45, Angle(arm), 2);
        Near(26, Position("Spikes").x, 0.1f);
    }

    [Fact]
    public void Rotor_pendulum_and_track_stop_on_0_toggle_on_minus_1_or_other_data_and_start_on_other_ints()
    {
        Play(2);
        foreach (string name in new[] { "Rotor", "Pendulum", "Track" })
        {
            InteractiveItem item = Find<InteractiveItem>(name);
            List<bool> running = new List<bool>();
            foreach (object data in new object[] { 0, -1, -1, 3, "x", null })
            {
                item.UseItem(data);
                Run("wait 0.02");
                running.Add(item.GetComponent<AudioSource>().isPlaying);
            }
            Assert.Equal(new[] { false, true, false, true, false, true }, running);
        }
    }

    [Fact]
    public void The_lever_fires_a_multi_effect_that_stops_and_starts_every_trap()
    {
        Play(2);
        II_Rotor rotor = Find<II_Rotor>("Rotor");
        II_Track track = Find<II_Track>("Track");
        AudioSource pendulum = Find<AudioSource>("Pendulum");
        Run("wait 0.5 RightArrow", "wait 0.02 E", "wait 0.02");
        Assert.False(rotor.inUse);
        Assert.False(track.inUse);
        Assert.False(pendulum.isPlaying);

        Run("wait 0.02 E", "wait 0.02");
        Assert.True(rotor.inUse);
        Assert.True(track.inUse);
        Assert.True(pendulum.isPlaying);
    }

    [Fact]
    public void The_cutscene_moves_the_camera_from_stop_to_stop_at_each_speed_and_finishing_the_last_level_goes_to_the_menu()
    {
        Play(3);
        Run("wait 1");
        Assert.Equal(new Vector3(5, 3, 0), Position("Main Camera"));
        Run("wait 2");
        Assert.Equal(10, Position("Main Camera").x);
        Near(5, Position("Main Camera").y);
        Run("wait 1.1");
        Assert.Equal(new Vector3(10, 7, 0), Position("Main Camera"));
        Assert.Equal("level3", Scene);

        Run("wait 3");

        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void The_player_sounds_play_the_footstep_and_the_landing()
    {
        Play(1);
        PlayerSounds sounds = PlayerController.Instance.anim.GetComponent<PlayerSounds>();
        sounds.FootStep(0);
        sounds.JumpLand();
        Assert.Equal(1, Count("sound step"));
        Assert.Equal(1, Count("sound land"));
    }
}

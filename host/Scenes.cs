// The scenes, built in code as the scene files would hold them: the game's own classes, with the fields a designer sets in the inspector.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utility;
using UseInfo = InteractiveItem.UseInfo;

/// <summary>
/// Gives SceneManager one builder per scene name, each of which makes that scene's objects in code
/// and fills the fields the game's components read. boot makes the GameManager with its canvas,
/// fader and labels, plus a CampaignManager holding one campaign of three levels; menu makes the
/// menu buttons, a campaign panel with one entry per level and the credits; level1 to level3 each
/// start with a LevelInGameManager for their level index and then lay out their own objects. The
/// helpers below place each object at a world position with z 0 and put solids, items and the
/// player on the layers named here.
/// </summary>
public static class Scenes
{
    // Layers: the level's solid geometry, the interactive items, the player.
    public const int Solid = 8, Items = 9, PlayerLayer = 10;

    /// <summary>
    /// The order is the level index: Boot and Menu each make one Level entry per title, and title i
    /// goes with scene "level" + (i + 1), which Register must provide.
    /// </summary>
    static readonly string[] titles = { "The Lever", "Moving Parts", "The View" };

    public static void Register()
    {
        SceneManager.builders["boot"] = Boot;
        SceneManager.builders["menu"] = Menu;
        SceneManager.builders["level1"] = Level1;
        SceneManager.builders["level2"] = Level2;
        SceneManager.builders["level3"] = Level3;
    }

    static void Boot()
    {
        GameObject root = Make("GameManager", 0, 0);
        GameManager manager = root.AddComponent<GameManager>();
        // Ground and walls are both looked for on the solid layer only, and interactive items on
        // the item layer, where Lever puts each lever.
        manager.groundMask = manager.wallMask = 1 << Solid;
        manager.interactiveItemsMask = 1 << Items;
        // Alpha 0 at time 0, 1 from 0.2 to 0.8, back to 0 at 1: with linear curves that is a rise,
        // a hold and a fall.
        manager.levelNameAlphaCurve = Curve(0, 0, 0.2f, 1, 0.8f, 1, 1, 0);
        GameObject canvas = Make("Canvas", 0, 0, root);
        manager.g_canvas = canvas.transform;
        ScreenFader fader = canvas.AddComponent<ScreenFader>();
        fader.image = Make("Fader", 0, 0, canvas).AddComponent<Image>();
        fader.curve = Curve(0, 0, 1, 1);
        manager.g_levelName = Label("LevelName", canvas, "");
        manager.g_resetText = Label("ResetText", canvas, "");

        GameObject campaignManager = Make("CampaignManager", 0, 0, root);
        campaignManager.AddComponent<CampaignManager>();
        // Campaign 1 sits under Campaigns, which sits under the CampaignManager object.
        GameObject campaignObject = Make("Campaign 1", 0, 0, Make("Campaigns", 0, 0, campaignManager));
        Campaign campaign = campaignObject.AddComponent<Campaign>();
        campaign.title = "Campaign 1";
        campaign.background = new Sprite("background");
        GameObject levels = Make("Levels", 0, 0, campaignObject);
        for (int i = 0; i < titles.Length; i++)
        {
            Level level = Make("Level " + (i + 1), 0, 0, levels).AddComponent<Level>();
            level.title = titles[i];
            level.sceneName = "level" + (i + 1);
            level.icon = new Sprite("icon" + (i + 1));
            // Only the first level starts unlocked.
            level.unlocked = i == 0;
        }
    }

    static void Menu()
    {
        GameObject root = Make("MenuManager", 0, 0);
        MenuManager menu = root.AddComponent<MenuManager>();
        MakeButton("Play", root, menu.ButtonPlay);
        MakeButton("Credits", root, menu.ButtonCredits);
        MakeButton("Back", root, menu.ButtonBack);
        MakeButton("Quit", root, menu.ButtonQuit);

        GameObject panel = Make("Campaign", 0, 0);
        CampaignGUI campaign = panel.AddComponent<CampaignGUI>();
        // ID 0 is the one campaign Boot makes; each levelID i below follows the order in which
        // Boot makes its Level objects.
        campaign.campaignID = 0;
        campaign.g_title = Label("Title", panel, "");
        campaign.g_background = Make("Background", 0, 0, panel).AddComponent<Image>();
        campaign.levels = new List<LevelGUI>();
        GameObject levels = Make("Levels", 0, 0, panel);
        for (int i = 0; i < titles.Length; i++)
        {
            GameObject item = Make("Level " + (i + 1), 0, 0, levels);
            LevelGUI level = item.AddComponent<LevelGUI>();
            level.campaignID = 0;
            level.levelID = i;
            GameObject content = Make("Content", 0, 0, item);
            level.g_content = content.transform;
            level.g_title = Label("Title", content, "");
            level.g_icon = Make("Icon", 0, 0, content).AddComponent<Image>();
            // The button is named Level1 with no space, unlike its entry object Level 1, so "click
            // Level1" names it; Execute also takes only objects that have a Button.
            level.g_button = MakeButton("Level" + (i + 1), content, level.StartLevel);
            campaign.levels.Add(level);
        }
        menu.campaign = campaign;

        GameObject credits = Make("Credits", 0, 0);
        Label("Text", credits, "A 2.5D platformer. Code and levels: the team.");
        menu.credits = credits.transform;
    }

    // A lever opens and closes the door that blocks the way to the end; a low ceiling stands behind the start.
    static void Level1()
    {
        LevelManager(0);
        Player();
        // Centred at x 15, y -0.5 and 70 by 1, the ground spans x -20 to 50 with its top at y 0,
        // where the level's objects stand.
        Block("Ground", 15, -0.5f, 70, 1);
        // It spans x -5 to -3 and y 2.05 to 2.95; the player's box reaches y 2, so this sits just
        // above a standing player's head.
        Block("Ceiling", -4, 2.5f, 2, 0.9f);

        GameObject doorObject = Make("Door", 6, 0);
        II_Door door = doorObject.AddComponent<II_Door>();
        Sound(doorObject, "door");
        door.closedPos = Make("ClosedPos", 6, 0, doorObject).transform;
        // OpenPos is 3 above ClosedPos, the height of the model's box.
        door.openPos = Make("OpenPos", 6, 3, doorObject).transform;
        door.m_door = Make("Model", 6, 0, doorObject);
        // The model, not the Door object, is on the solid layer and holds the collider: a 0.5 by 3
        // box spanning x 5.75 to 6.25 and y 0 to 3.
        door.m_door.layer = Solid;
        Box(door.m_door, 0, 1.5f, 0.5f, 3, false);

        // The lever's two states send the door data 0 and data 1, in that order.
        Lever(3, new UseInfo { data = 0, item = door }, new UseInfo { data = 1, item = door });
        // At x 9, past the door at x 6.
        EndPoint(9);
    }

    // A lever stops and starts the traps; a moving platform carries the player; spikes kill.
    static void Level2()
    {
        LevelManager(1);
        Player();
        Block("Ground", 15, -0.5f, 70, 1);

        GameObject rotorObject = Make("Rotor", 17, 4);
        II_Rotor rotor = rotorObject.AddComponent<II_Rotor>();
        rotor.m_content = Make("Blades", 17, 4, rotorObject).transform;
        rotor.speed = new Vector3(0, 0, 90);
        rotor.startCurve = Curve(0, 0, 1, 1);
        Sound(rotorObject, "rotor");

        GameObject pendulumObject = Make("Pendulum", 20, 6);
        II_Pendulum pendulum = pendulumObject.AddComponent<II_Pendulum>();
        pendulum.m_pendulum = Make("Arm", 20, 6, pendulumObject);
        pendulum.rot0 = -45;
        pendulum.rot1 = 45;
        pendulum.duration = 2;
        pendulum.curve = Curve(0, 0, 1, 1);
        pendulum.curveSound = Curve(0, 0.8f, 0.5f, 1.2f, 1, 0.8f);
        pendulum.s_bounce = new AudioClip("bounce");
        Sound(pendulumObject, "swing");

        GameObject trackObject = Make("Track", 24, 0);
        II_Track track = trackObject.AddComponent<II_Track>();
        track.pos0 = Make("Pos0", 23, 0, trackObject).transform;
        track.pos1 = Make("Pos1", 26, 0, trackObject).transform;
        track.m_spikes = Make("Spikes", 23, 0, trackObject);
        // The tag, not a layer, marks the spikes; their trigger box spans y 0 to 0.5 and starts at
        // Pos0, x 23, with Pos1 3 further on at x 26.
        track.m_spikes.tag = "DeathTrigger";
        Box(track.m_spikes, 0, 0.25f, 1, 0.5f, true);
        track.duration = 2;
        track.curve = Curve(0, 0, 1, 1);
        track.curveSound = Curve(0, 1, 1, 1);
        Sound(trackObject, "track");

        GameObject effectObject = Make("MultiEffect", 3, 0);
        II_MultiEffect effect = effectObject.AddComponent<II_MultiEffect>();
        // One lever at x 3 reaches all three traps through this item, which lists each of them
        // with data -1.
        effect.list = new List<UseInfo> { new UseInfo { data = -1, item = rotor }, new UseInfo { data = -1, item = pendulum }, new UseInfo { data = -1, item = track } };
        Lever(3, new UseInfo { data = 0, item = effect }, new UseInfo { data = 1, item = effect });

        GameObject moverObject = Make("Mover", 8, 2);
        II_Mover mover = moverObject.AddComponent<II_Mover>();
        mover.curve = Curve(0, 0, 1, 1);
        mover.goingFromZero = true;
        mover.nextCP = 1;
        mover.bounceAtTheEnd = true;
        GameObject checkpoints = Make("Checkpoints", 8, 2, moverObject);
        mover.checkpointsContener = checkpoints.transform;
        // Checkpoints are made in order, x 8 and then x 14, at the platform's height; the platform
        // starts at the first.
        foreach (float x in new[] { 8f, 14f })
        {
            II_MoverCheckpoint checkpoint = Make("Checkpoint", x, 2, checkpoints).AddComponent<II_MoverCheckpoint>();
            checkpoint.pauseTime = 4;
            checkpoint.travelToDuration = 2;
        }
        GameObject platform = Make("Platform", 8, 2, moverObject);
        mover.platform = platform.transform;
        II_MoverPlatformCollider passage = platform.AddComponent<II_MoverPlatformCollider>();
        passage.mover = mover;
        // Relative to the platform at (8, 2), this trigger spans x 6 to 10 and y 0 to 2, from the
        // ground up to the platform's top.
        Box(platform, 0, -1, 4, 2, true);
        GameObject colliders = Make("Colliders", 8, 2, platform);
        colliders.tag = "Platform";
        colliders.layer = Solid;
        // The solid part spans x 7 to 9 and y 1.6 to 2; being on the solid layer, it is found by
        // the ground mask.
        Box(colliders, 0, -0.2f, 2, 0.4f, false);
        passage.colliders = colliders.transform;

        EndPoint(40);
    }

    // The camera's cutscene over three stops; it finishes the level.
    static void Level3()
    {
        // This level makes no player and no end point.
        LevelManager(2);
        GameObject camera = Make("Main Camera", 0, 3);
        CameraMoveCutscenes cutscene = camera.AddComponent<CameraMoveCutscenes>();
        cutscene.curve = Curve(0, 0, 1, 1);
        GameObject stops = Make("Stops", 0, 0);
        Make("Stop 1", 0, 3, stops);
        Make("Stop 2", 10, 3, stops);
        Make("Stop 3", 10, 7, stops);
        // These fields are private, so they are set by reflection; checkPointList gets the Stops
        // object, whose three children lie at (0, 3), (10, 3) and (10, 7), the first where the
        // camera starts.
        SetField(cutscene, "checkPointList", stops);
        // cameraSpeed holds two values against three stops.
        SetField(cutscene, "cameraSpeed", new float[] { 5, 2 });
    }

    static void LevelManager(int levelID)
    {
        LevelInGameManager manager = Make("LevelManager", 0, 0).AddComponent<LevelInGameManager>();
        manager.campaignID = 0;
        manager.levelID = levelID;
    }

    static void Player()
    {
        GameObject player = Make("Player", 0, 0);
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>();
        CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
        capsule.height = 2;
        capsule.radius = 0.5f;
        // The centre lifts the box so it spans y 0 to 2 and x -0.5 to 0.5 around the object,
        // putting the feet at the object's own y, on the ground's top at 0.
        capsule.center = new Vector3(0, 1, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        GameObject model = Make("Model", 0, 0, player);
        // A 90 degree turn about y turns the model's forward, +z, to +x, along the level; Show
        // prints it as rotation (0.00, 90.00, 0.00).
        model.transform.rotation = Quaternion.Euler(0, 90, 0);
        // The animator sits on the model, not on the player object.
        controller.anim = model.AddComponent<Animator>();
        Sound(model, "step");
        model.AddComponent<PlayerSounds>().landSound = new AudioClip("land");
    }

    static void Lever(float x, params UseInfo[] states)
    {
        GameObject leverObject = Make("Lever", x, 0);
        // The item layer lets the interactive items mask find the lever; its trigger box spans y 0
        // to 1.5.
        leverObject.layer = Items;
        Box(leverObject, 0, 0.75f, 1, 1.5f, true);
        II_Lever lever = leverObject.AddComponent<II_Lever>();
        // Each UseInfo is one lever state, in order.
        lever.stateUseList = new List<UseInfo>(states);
        lever.leverRot0 = -40;
        lever.leverRot1 = 40;
        lever.m_base = Make("Base", x, 0, leverObject);
        lever.m_lever = Make("Handle", x, 0.5f, leverObject);
        Sound(leverObject, "lever");
    }

    static void EndPoint(float x)
    {
        GameObject end = Make("LevelEndPoint", x, 0);
        // Found by its tag; the trigger box stands 3 high from the ground.
        end.tag = "LevelEndPoint";
        Box(end, 0, 1.5f, 1, 3, true);
    }

    static void Block(string name, float x, float y, float width, float height)
    {
        GameObject solid = Make(name, x, y);
        solid.layer = Solid;
        Box(solid, 0, 0, width, height, false);
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            // x and y are world coordinates even for a child: position is set after SetParent, so
            // a child made at (6, 0) under a parent at (6, 0) sits on it.
            g.transform.SetParent(parent.transform);
        }
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static void Box(GameObject g, float centerX, float centerY, float width, float height, bool trigger)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = new Vector3(centerX, centerY, 0);
        // Every box is 2 deep in z around z 0, so all objects overlap in depth and only x and y
        // keep them apart.
        box.size = new Vector3(width, height, 2);
        box.isTrigger = trigger;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Make(name, 0, 0, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        Button button = Make(name, 0, 0, parent).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    static void Sound(GameObject g, string clip)
    {
        g.AddComponent<AudioSource>().clip = new AudioClip(clip);
    }

    // Keys as time, value pairs.
    static AnimationCurve Curve(params float[] pairs)
    {
        // An odd last value is dropped by the integer division: Curve(0, 0, 1, 1) gives keys (0,
        // 0) and (1, 1).
        Keyframe[] keys = new Keyframe[pairs.Length / 2];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = new Keyframe(pairs[2 * i], pairs[2 * i + 1]);
        }
        return new AnimationCurve(keys);
    }

    // A private [SerializeField] field, set as Unity's scene loader sets it.
    static void SetField(object target, string field, object value)
    {
        // The name must match a private instance field; otherwise GetField gives null and SetValue
        // throws NullReferenceException, and a value of the wrong type throws ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

/*
 * Builds the objects that the game's scripts expect for one level. These are a tagged main camera
 * and a Levels tree of hidden level objects, where the chosen level holds the cat, candy, ropes,
 * circle and stars. Build also adds the cutter, sound, music, dialogs, ads manager and main
 * controller, with their references set. Make creates, tags and parents each object. No script
 * runs here; Awake and Start wait for the next Engine.Step.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds a level's scene as the editor's scene would hold it.
/// </summary>
public static class SceneBuilder
{
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    /// <summary>
    /// Stores the level as the level-select screen would, and builds its scene.
    /// </summary>
    public static void Build(int level)
    {
        // The level is stored first so that LevelController.GetCurrentLevel reads it once the
        // scripts start.
        PlayerPrefs.SetInt("current_level", level);
        var mainCamera = Make("Main Camera", null, "MainCamera");
        mainCamera.AddComponent<Camera>();

        // Groups of 20 levels; only the level played holds the content
        var levels = Make("Levels");
        GameObject content = null;
        // The count rounds the level up to a full group: level 45 gives (45 + 19) / 20 * 20 = 60
        // level objects.
        for (int i = 1; i <= (level + 19) / 20 * 20; i++)
        {
            // Level 20k + 1 opens a new group, and the others take child (i - 1) / 20 of Levels.
            // For level 45, i = 41 makes Group3, and i = 45 gives child 44 / 20 = 2, which is
            // Group3.
            var levelObject = Make("Level" + i, i % 20 == 1 ? Make("Group" + (i / 20 + 1), levels) : levels.transform.GetChild((i - 1) / 20).gameObject);
            // Every level is hidden, so its content, the chosen level included, stays inactive
            // until something shows it.
            levelObject.SetActive(false);
            content = i == level ? levelObject : content;
        }

        var cat = Make("Cat", content);
        // The completion test expects the eaten candy and its bubble to end at this point.
        cat.transform.position = new(0, -4, 0);
        var animator = cat.AddComponent<Animator>();
        // Idle is the start state; eat leads to Eat, miss to Sad, and any other trigger keeps the
        // state.
        animator.state = "Idle";
        animator.transitions["eat"] = "Eat";
        animator.transitions["miss"] = "Sad";
        // The mouth is a child object whose trigger reaches the Character through ct.
        cat.AddComponent<Character>().ct = Make("Mouth", cat).AddComponent<CollisionTrigger>();

        var candy = Make("Candy", content, "Candy");
        var candyBody = candy.AddComponent<Rigidbody2D>();
        candy.AddComponent<BoxCollider2D>();
        Make("Candy2", candy, "Candy2").AddComponent<BoxCollider2D>();
        var candyScript = candy.AddComponent<Candy>();
        candyScript.rb = candyBody;
        candyScript.bubble = Make("Bubble", content).AddComponent<Bubble>();

        for (int i = 1; i <= 2; i++)
        {
            var pin = Make("Pin" + i, content).AddComponent<Rigidbody2D>();
            // The link sits under its rope because the cutter destroys a touched collider's
            // ChainHolder parent.
            var link = Make("Link" + i, Make("Rope" + i, content, "ChainHolder"));
            // Each link hinges the candy to its pin, and each pin also gets one DistanceJoint2D on
            // the candy, which Candy removes when that rope goes.
            link.AddComponent<HingeJoint2D>().connectedBody = candyBody;
            link.AddComponent<HingeJoint2D>().connectedBody = pin;
            link.AddComponent<BoxCollider2D>();
            candy.AddComponent<DistanceJoint2D>().connectedBody = pin;
        }
        var circle = Make("Circle", content, "CircleSuspension");
        circle.AddComponent<Rigidbody2D>();
        circle.AddComponent<CircleSuspension>();
        for (int i = 1; i <= 3; i++)
        {
            Make("Star" + i, content, "Star").AddComponent<BoxCollider2D>();
        }

        Make("RopeCutter").AddComponent<RopeCutter>();
        Make("Stars").AddComponent<Stars>();
        // Blank clips
        var sound = Make("Sound");
        sound.AddComponent<AudioSource>();
        // One clip is made per enum name, in enum order, since Sound.Play indexes clips by the
        // enum's value.
        sound.AddComponent<Sound>().clips = Enum.GetNames<Sound.Others>().Select(n => new AudioClip { name = n }).ToArray();
        var music = Make("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<Music>().clips = Enum.GetNames<Music.Type>().Select(n => new AudioClip { name = n }).ToArray();

        var pauseDialog = Make("PauseDialog");
        var pause = pauseDialog.AddComponent<Dialog>();
        // Dialogs are hidden after their components are added, so their Awake and Start wait until
        // one is shown.
        pauseDialog.SetActive(false);
        var completeDialog = Make("CompleteDialog");
        var complete = completeDialog.AddComponent<CompleteDialog>();
        complete.title = Make("Title", completeDialog).AddComponent<TextMeshProUGUI>();
        complete.stars = new[] { 1, 2, 3 }.Select(i => Make("DialogStar" + i, completeDialog).AddComponent<Animator>().gameObject).ToArray();
        completeDialog.SetActive(false);
        // This order must follow DialogType: Pause first, then Complete.
        Make("DialogController").AddComponent<DialogController>().dialogs = new Dialog[] { pause, complete };

        Make("AdsManager").AddComponent<AdsManager>();
        var mainController = Make("MainController").AddComponent<MainController>();
        mainController.mainCamera = mainCamera;
        mainController.background = Make("Background");
        mainController.levelsRoot = levels.transform;
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

/// <summary>
/// The main controller controlls the gameplay
/// </summary>
public class MainController : BaseController
{
    /// <summary>
    /// The main camera.
    /// </summary>
    public GameObject mainCamera;
    /// <summary>
    /// The background.
    /// </summary>
    public GameObject background;
    /// <summary>
    /// The levels root.
    /// </summary>
    public Transform levelsRoot;

    /// <summary>
    /// The chain holders.
    /// </summary>
    [HideInInspector]
    public List<Transform> chainHolders;
    /// <summary>
    /// The suspensions.
    /// </summary>
    public List<Transform> suspensions;

    /// <summary>
    /// The instance.
    /// </summary>
    public static MainController instance;

    /// <summary>
    /// The status.
    /// </summary>
    public Status status = Status.Playing;

    /// <summary>
    /// Occurs when rope cut.
    ///  <para>
    ///  The Action event send a chain holder Transform parameter
    ///  </para>
    /// </summary>
    public Action<Transform> onRopeCut;

    protected override void Awake()
    {

        base.Awake();

        instance = this;

        // Gravity must point down for the ropes and candy to fall, so a positive y is flipped.
        if(Physics2D.gravity.y > 0)
        {
            Physics2D.gravity = new Vector2(Physics2D.gravity.x, -Physics2D.gravity.y);
        }

        // Levels sit 20 per child of levelsRoot. For example, level 45 gives group 2 and index 4,
        // the fifth level of the third group.
        int level = LevelController.GetCurrentLevel();
        int group = (level - 1) / 20;
        int index = (level - 1) % 20;
        levelsRoot.GetChild(group).GetChild(index).gameObject.SetActive(true);
    }

    protected override void Start()
    {

        base.Start();

        var cameras = GameObject.FindGameObjectsWithTag("MainCamera");
        // If another main camera already exists, this scene's own camera is removed so only one
        // remains.
        if (cameras.Length > 1)
        {
            Destroy(mainCamera);
        }

        var taggedBackground = GameObject.FindWithTag("Background");
        // Any object tagged Background causes the assigned background to be destroyed.
        if (taggedBackground != null)
        {
            Destroy(background);
        }

        // Listen when candy has been cut
        RopeCutter.instance.onCutRope += OnRopeCut;

        // chainHolders and suspensions are parallel lists, so entry i of suspensions hangs from
        // chainHolders[i]. Every add or remove must be followed by UpdateSuspension.
        var chainHolderObjs = GameObject.FindGameObjectsWithTag("ChainHolder");
        chainHolders = chainHolderObjs.Select(x => x.transform).ToList();

        // Listen when candy rope has been created
        var circles = GameObject.FindGameObjectsWithTag("CircleSuspension");
        foreach (var circle in circles)
        {
            circle.GetComponent<CircleSuspension>().onRopeCreated += OnRopeCreated;
        }

        // Update suspension list
        UpdateSuspension();

        // Play music
        Music.instance.Play(CUtils.GetRandom(Music.Type.Main1, Music.Type.Main2));
    }

    /// <summary>
    /// Raises the button click event.
    /// </summary>
    /// <param name="index">Index.</param>
    public void OnButtonClick(int index)
    {

        // Replay
        if (index == 0)
        {
            CUtils.ReloadScene(false);
        }
    }

    /// <summary>
    /// Raises the rope cut event.
    /// </summary>
    /// <param name="chainHolder">Chain holder.</param>
    public void OnRopeCut(Transform chainHolder)
    {

        // Remove chain holder
        chainHolders.Remove(chainHolder);

        // Update suspension list
        UpdateSuspension();

        // The null check covers the case where nothing subscribes.
        if (onRopeCut != null)
        {
            onRopeCut(chainHolder);
        }
    }

    /// <summary>
    /// This function called when player moves the suspension
    /// </summary>
    /// <param name="chainHolder">Chain holder.</param>
    private void OnRopeCreated(Transform chainHolder)
    {

        // Add chain holder
        chainHolders.Add(chainHolder);

        // Update suspension
        UpdateSuspension();
    }

    /// <summary>
    /// Updates the suspension.
    /// </summary>
    void UpdateSuspension()
    {

        // The list is rebuilt from scratch to keep its order matching chainHolders.
        suspensions = new List<Transform>();

        // Loop all chain holders
        foreach (Transform chainHolder in chainHolders)
        {

            // Each chain holder's first child needs at least two HingeJoint2D components. The body
            // connected to the second one is the suspension.
            var chainBody = chainHolder.GetChild(0);
            var hingeJoints = chainBody.GetComponents<HingeJoint2D>();
            var hingeBody = hingeJoints[1].connectedBody;

            // Insert current suspension
            suspensions.Add(hingeBody.transform);
        }
    }

    /// <summary>
    /// Gets the chain holder.
    /// </summary>
    /// <returns>The chain holder.</returns>
    /// <param name="suspension">Suspension.</param>
    public Transform GetChainHolder(Transform suspension)
    {

        // This relies on the parallel order. A suspension not in the list gives -1, and the
        // indexer then throws.
        int index = suspensions.IndexOf(suspension);
        return chainHolders[index];
    }

    /// <summary>
    /// Gets the chain holder.
    /// </summary>
    /// <returns>The chain holder.</returns>
    /// <param name="candyJoint">Candy joint.</param>
    public Transform GetChainHolder(DistanceJoint2D candyJoint)
    {

        return GetChainHolder(candyJoint.connectedBody.transform);
    }

    /// <summary>
    /// Show the pause dialog
    /// </summary>
    public void PauseGame()
    {
        DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.REPLACE_CURRENT);
    }

    /// <summary>
    /// Replaies the game.
    /// </summary>
    public void ReplayGame()
    {
        // The reload waits 0.6 s, so the sad reaction started right after in CheckGameOver plays
        // before the scene resets.
        var action = new Timer.Task(delegate
       {
           CUtils.ReloadScene(true);
       });
        Timer.Schedule(this, 0.6f, action);
    }

    /// <summary>
    /// When player has finished a level
    /// </summary>
    public void OnGameComplete()
    {
        int currentLevel = LevelController.GetCurrentLevel();
        // The unlocked level only ever rises, so replaying an older level never relocks later
        // ones.
        if (currentLevel + 1 > LevelController.GetUnlockLevel())
        {
            LevelController.SetUnlockLevel(currentLevel + 1);
        }

        // Get newStar
        int newStar = Stars.instance.numStars;
        int oldStar = LevelController.GetNumStar(currentLevel, 0);
        // Only a better result is stored, and the total grows by the difference. For example, 1
        // old star and 3 new stars add 2.
        if (newStar > oldStar)
        {
            LevelController.SetNumStar(currentLevel, newStar);
            int totalStar = LevelController.GetTotalStar();
            LevelController.SetTotalStar(totalStar + (newStar - oldStar));
        }

        //Show complete scene
        CompleteDialog completeDialog = (CompleteDialog) DialogController.instance.GetDialog(DialogType.Complete);
        // These fields are set before ShowDialog because CompleteDialog reads numStar in its
        // Start.
        completeDialog.numStar = newStar;
        completeDialog.title.SetText("Level " + currentLevel);
        DialogController.instance.ShowDialog(completeDialog, DialogShow.REPLACE_CURRENT);

        Sound.instance.Play(Sound.Others.Win);
        Music.instance.Stop();
        // This is called on every completion, and AdsManager decides whether an ad is actually
        // shown.
        AdsManager.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Checks the game over.
    /// </summary>
    public void CheckGameOver()
    {
        // This guard makes game over run once and never after a completion.
        if(status == Status.Complete || status == Status.GameOver)
        {
            return;
        }

        // Game over
        status = Status.GameOver;
        // The automatic replay is skipped while a dialog is open, so that dialog stays up.
        if (!DialogController.instance.IsDialogShowing())
        {
            ReplayGame();
        }

        if(Character.instance != null)
        {
            Character.instance.LostCandy();
        }
        
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {

        // Check push back button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is also the Android back button. The pause dialog never opens over another
            // dialog.
            if (!DialogController.instance.IsDialogShowing())
            {
                PauseGame();
            }
        }
    }

    /// <summary>
    /// The status enum.
    /// </summary>
    public enum Status
    {
        Playing,
        Complete,
        GameOver
    }
}

/*
 * Runs the creature that eats the candy and ends the level when it does. Every 4 seconds it may
 * meow while idle. Candy entering its body collider starts the eat animation, which freezes after
 * 0.3 seconds, and leaving it resumes the animator and plays the sad reaction. A "Candy2" hit on
 * ct marks the level complete and sets the eating flag, which stops that freeze. The candy then
 * moves in for 0.12 seconds and is destroyed. The flag clears at 0.4 seconds and
 * MainController.OnGameComplete runs at 2 seconds.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

    public CollisionTrigger ct;
    Animator anim;
    bool eating;

    /// <summary>
    /// Each Awake overwrites this, so the latest instance wins.
    /// </summary>
    public static Character instance;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

        this.anim = GetComponent<Animator>();
        this.ct.onTriggerEnter += this.OnTriggerEnter2DMouth;

        // IUpdate runs at once and then every 4 seconds.
        InvokeRepeating("IUpdate", 0f, 4f);
    }

    void IUpdate()
    {

        // Randomly play meow sound while idle
        if (this.anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {

            // Range(0, 100) yields 0 to 99, so values 51 to 99 meow: 49 chances in 100.
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                Sound.instance.Play(Sound.Others.Meow);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {

        var go = collider.gameObject;

        if (go.tag == "Candy")
        {

            // Play eat animation
            this.anim.SetTrigger("eat");

            Sound.instance.Play(Sound.Others.Miei);

            // Pause keeping eating animation
            var action = new Timer.Task(delegate
           {

                if (eating == false)
                {

                    if (this.anim.GetCurrentAnimatorStateInfo(0).IsName("Eat"))
                    {
                        // Speed 0 holds the eat pose until OnTriggerExit2D or the eat task sets it
                        // back to 1.
                        this.anim.speed = 0;
                    }
                }
            });

            Timer.Schedule(this, 0.3f, action);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {

        var go = collider.gameObject;

        if (go.tag == "Candy")
        {
            this.anim.speed = 1;

            LostCandy();
        }
    }

    /// <summary>
    /// Skipped while already in Sad, so repeated calls do not restart the animation.
    /// </summary>
    public void LostCandy()
    {
        // Play sad animation
        if (!this.anim.GetCurrentAnimatorStateInfo(0).IsName("Sad"))
        {
            this.anim.SetTrigger("miss");
            Sound.instance.Play(Sound.Others.Sad);
        }
    }

    void OnTriggerEnter2DMouth(Collider2D collider)
    {

        GameObject go = collider.gameObject;

        if (go.tag == "Candy2")
        {

            // Setting Complete first makes later CheckGameOver calls return early.
            MainController.instance.status = MainController.Status.Complete;
            eating = true;
            
            Candy candy = go.GetComponentInParent<Candy>();
            MoveCandyToMouth(candy);
        }
    }

    void MoveCandyToMouth(Candy candy)
    {

        // Freeing the chains and stopping the body keeps physics from fighting the tween.
        candy.DisconnectFromChains();
        candy.rb.velocity = Vector2.zero;

        iTween.MoveTo(candy.gameObject, iTween.Hash("position", this.transform.position, "time", 0.12f));
        iTween.ScaleTo(candy.gameObject, iTween.Hash("scale", Vector3.one * 0.8f, "time", 0.12f));

        if (candy.bubble != null)
        {

            candy.bubble.StopFlying();
            iTween.MoveTo(candy.bubble.gameObject, iTween.Hash("position", this.transform.position, "time", 0.12f));
            iTween.ScaleTo(candy.bubble.gameObject, iTween.Hash("scale", Vector3.one * 0.8f, "time", 0.12f));
        }

        var eatAction = new Timer.Task(delegate
        {
            // Restores the animator in case the eat pose was frozen.
            anim.speed = 1;
            candy.Destroy();
            Sound.instance.Play(Sound.Others.Eating);
        });
        Timer.Schedule(this, 0.12f, eatAction);

        var eatingAction = new Timer.Task(delegate
        {
            eating = false;
        });
        Timer.Schedule(this, 0.4f, eatingAction);

        // Schedule game complete
        var completeAction = new Timer.Task(delegate
        {
            MainController.instance.OnGameComplete();
        });
        Timer.Schedule(this, 2f, completeAction);
    }
}

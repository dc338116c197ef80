/*
 * Holds the candy's body and bubble and keeps its DistanceJoint2D joints matched to
 * MainController's suspensions: after each cut, joints to bodies no longer listed are destroyed.
 * It also counts the stars it touches, removes itself with its bubble, and asks for a game-over
 * check when it leaves view.
 */
using UnityEngine;

/// <summary>
/// The candy, hung from suspensions by its DistanceJoint2D joints.
/// </summary>
public class Candy : MonoBehaviour
{
    public Rigidbody2D rb;
    public Bubble bubble;

    void Start()
    {
        MainController.instance.onRopeCut += OnRopeCut;
    }

    /// <summary>
    /// Lets go of the joint whose suspension is no longer listed.
    /// </summary>
    void OnRopeCut(Transform chainHolder)
    {
        foreach (var joint in GetComponents<DistanceJoint2D>())
        {
            // A joint survives while its connected body's transform is still listed.
            if (!MainController.instance.suspensions.Contains(joint.connectedBody.transform))
            {
                Destroy(joint);
            }
        }
    }

    public void DisconnectFromChains()
    {
        foreach (var joint in GetComponents<DistanceJoint2D>())
        {
            Destroy(MainController.instance.GetChainHolder(joint).gameObject);
            Destroy(joint);
        }
    }

    public void Destroy()
    {
        if (bubble != null)
        {
            Destroy(bubble.gameObject);
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Star")
        {
            Stars.instance.numStars++;
            Destroy(collider.gameObject);
        }
    }

    void OnBecameInvisible()
    {
        MainController.instance.CheckGameOver();
    }
}

using System;
using UnityEngine;

/// <summary>
/// A circle that hangs the candy on a new rope the first time the candy enters it.
/// </summary>
public class CircleSuspension : MonoBehaviour
{
    public Action<Transform> onRopeCreated;
    bool used;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (used || collider.tag != "Candy")
        {
            return;
        }
        used = true;
        var candy = collider.GetComponent<Candy>();
        var body = GetComponent<Rigidbody2D>();

        var chainHolder = new GameObject(gameObject.name + "Rope") { tag = "ChainHolder" };
        var link = new GameObject(gameObject.name + "Link");
        link.transform.SetParent(chainHolder.transform);
        link.AddComponent<HingeJoint2D>().connectedBody = candy.rb;
        link.AddComponent<HingeJoint2D>().connectedBody = body;
        link.AddComponent<BoxCollider2D>();
        candy.gameObject.AddComponent<DistanceJoint2D>().connectedBody = body;

        onRopeCreated(chainHolder.transform);
    }
}

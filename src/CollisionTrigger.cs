using System;
using UnityEngine;

/// <summary>
/// Hands its trigger on to whoever listens, such as the cat's mouth.
/// </summary>
public class CollisionTrigger : MonoBehaviour
{
    public Action<Collider2D> onTriggerEnter;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (onTriggerEnter != null)
        {
            onTriggerEnter(collider);
        }
    }
}

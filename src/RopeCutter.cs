using System;
using UnityEngine;

/// <summary>
/// The blade: it follows the pointer while held and cuts the ropes it touches.
/// </summary>
public class RopeCutter : MonoBehaviour
{
    public static RopeCutter instance;
    public Action<Transform> onCutRope;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // A rope's links are the children of its chain holder
        var chainHolder = collider.transform.parent;
        if (chainHolder != null && chainHolder.tag == "ChainHolder")
        {
            Destroy(chainHolder.gameObject);
            onCutRope(chainHolder);
        }
    }
}

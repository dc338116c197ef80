using UnityEngine;

/// <summary>
/// Counts the stars collected in this level.
/// </summary>
public class Stars : MonoBehaviour
{
    public static Stars instance;
    public int numStars;

    void Awake()
    {
        instance = this;
    }
}

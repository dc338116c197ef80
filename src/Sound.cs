using UnityEngine;

/// <summary>
/// Plays the sounds through this object's AudioSource.
/// </summary>
public class Sound : MonoBehaviour
{
    public enum Others { Meow, Miei, Sad, Eating, Star1, Star2, Star3, Win }

    public static Sound instance;
    /// <summary>
    /// One clip for each of Others, in order.
    /// </summary>
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    public void Play(Others type)
    {
        GetComponent<AudioSource>().PlayOneShot(clips[(int)type]);
    }
}

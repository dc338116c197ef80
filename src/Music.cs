using UnityEngine;

/// <summary>
/// Plays the music in a loop through this object's AudioSource.
/// </summary>
public class Music : MonoBehaviour
{
    public enum Type { Main1, Main2 }

    public static Music instance;
    /// <summary>
    /// One clip for each of Type, in order.
    /// </summary>
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    public void Play(Type type)
    {
        var source = GetComponent<AudioSource>();
        source.clip = clips[(int)type];
        source.loop = true;
        source.Play();
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompleteDialog : Dialog
{
    public GameObject[] stars;
    public int numStar = 0;

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {

        base.Start();
        // The delays accumulate, so star 0 appears at 1 s, star 1 at 1.3 s and star 2 at 1.9 s.
        float delayTime = 1;
        // numStar must not exceed stars.Length, or ShowStar indexes past the array.
        for (int i = 0; i < numStar; i++)
        {
            delayTime += i * 0.3f;
            StartCoroutine(ShowStar(i, delayTime));
        }
    }

    /// <summary>
    /// Shows the star.
    /// </summary>
    /// <returns>The star.</returns>
    /// <param name="starIndex">Star index.</param>
    /// <param name="delay">Delay.</param>
    IEnumerator ShowStar(int starIndex, float delay)
    {

        yield return new WaitForSeconds(delay);
        this.stars[starIndex].GetComponent<Animator>().SetTrigger("show");
        // Index 2 and above all use Star3.
        var soundType = starIndex == 0 ? 
                        Sound.Others.Star1 : starIndex == 1 ? 
            Sound.Others.Star2 : Sound.Others.Star3;
        Sound.instance.Play(soundType);
    }

    /// <summary>
    /// Raises the replay event.
    /// </summary>
    public void OnReplay()
    {

        // Close current dialog and replay
        this.Close();
        CUtils.ReloadScene(true);
    }

    /// <summary>
    /// Raises the next event.
    /// </summary>
    public void OnNext()
    {
        this.Close();
        CUtils.LoadScene(2, true);
    }
}

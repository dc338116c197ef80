/*
 * Scene helpers: reload the active scene by build index, load a scene by index, and pick a random
 * item.
 */
using UnityEngine.SceneManagement;

public static class CUtils
{
    public static void ReloadScene(bool useScreenFader)
    {
        LoadScene(SceneManager.GetActiveScene().buildIndex, useScreenFader);
    }

    public static void LoadScene(int sceneIndex, bool useScreenFader)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    public static T GetRandom<T>(params T[] items)
    {
        return items[UnityEngine.Random.Range(0, items.Length)];
    }
}

// Stand-in for Unity's scene loading.
namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    // Prints each load; scenes are not written, so the one built stays.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Print("load scene " + sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene();
    }
}

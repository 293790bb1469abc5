// Stand-in for Unity's scene manager: an unload is done on the next frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
    {
        return new AsyncOperation();
    }
}

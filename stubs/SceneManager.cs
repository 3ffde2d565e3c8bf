// A plain stand-in for Unity's scene manager: the scene loads at the end of the frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(int index) => Engine.nextScene = index;
}

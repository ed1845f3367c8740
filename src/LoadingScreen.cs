using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen cover shown while a scene loads. Each scene has its own, hidden until a load starts.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen instance;

    private bool isLoading = false;

    void Awake()
    {
        instance = this;
        SetShown(false);
    }

    /// <summary>
    /// Several exits may ask in the same frame; only the first request loads.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        if (isLoading) return;

        isLoading = true;
        SetShown(true);
        SceneManager.LoadScene(sceneName);
    }

    void SetShown(bool shown)
    {
        foreach (Transform child in this.transform)
        {
            child.gameObject.SetActive(shown);
        }
    }
}

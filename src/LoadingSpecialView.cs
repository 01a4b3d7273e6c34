using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading view: shown over the menu while a mission scene loads.
/// </summary>
public class LoadingSpecialView : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
        gameObject.SetActive(true);
        SceneManager.LoadScene(sceneName);
    }
}

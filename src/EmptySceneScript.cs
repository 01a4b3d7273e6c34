/*
 * After a 0.1 second delay, additively loads the scene at build index 1 on top of this one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EmptySceneScript : MonoBehaviour
{
    void Start()
    {
        Invoke("LoadAsynch", 0.1f);
    }

    void LoadAsynch()
    {
        SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
    }
}

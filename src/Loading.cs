/*
 * Loads the scene named by the static targetScene as soon as it starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public static string targetScene = "SampleScene";

    void Start()
    {
        SceneManager.LoadScene(targetScene);
    }
}

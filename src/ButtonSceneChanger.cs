/*
 * Loads build scene sceneIndex delay seconds after LoadByIndex runs, through a name-based Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonSceneChanger : MonoBehaviour {
    public float delay;
    public int sceneIndex;

	public void LoadByIndex()
    {
        Invoke("LoadSceneLast", delay);
    }
    void LoadSceneLast()
    {
        SceneManager.LoadScene(sceneIndex);
    }
}

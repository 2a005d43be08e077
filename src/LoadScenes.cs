using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScenes : MonoBehaviour
{
    public int officeSceneIndex = 1;

    // The buttons that open a scene call this. Attributes.Awake sets up the office only when the
    // save says that the office scene is being entered.
    public void LoadScene(int index)
    {
        ES3.Save("EnterOfficeScene", index == officeSceneIndex ? 1 : 0);
        SceneManager.LoadScene(index);
    }

    public void RetryLevel()
    {
        LoadScene(Application.loadedLevel);
    }
}

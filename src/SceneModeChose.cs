/*
 * Mode selection buttons that load either the single-player or the PK preparation scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneModeChose : MonoBehaviour
{
    public void OnClickSignle() 
    {
        SceneManager.LoadScene("ParpareScene");
    }
    public void OnClickPK()
    {
        SceneManager.LoadScene("ParpareScenePK");
    }
}

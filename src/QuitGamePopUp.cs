/*
 * Popup buttons either quit the application or hide this popup's GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitGamePopUp : MonoBehaviour
{
    public void QuitGame(){
        Application.Quit();
    }
    public void ClosePopUp(){
        // Deactivating the object hides the popup without destroying it.
        gameObject.SetActive(false);
    }
}

/*
 * Binds the play and quit buttons of a start screen's UIDocument: play loads the TilesSample scene
 * and quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class StartScreenController : MonoBehaviour
{
    private Button playButton;
    private Button quitButton;
    private VisualElement root;

    void Awake()
    {
        var _uiDocument = GetComponent<UIDocument>();
        if (_uiDocument != null)
        {
            root = _uiDocument.rootVisualElement;
            playButton = root.Q<Button>("BTN_PLAY");
            quitButton = root.Q<Button>("BTN_QUIT");
            if (playButton != null) playButton.clicked += StartClick;
            if (quitButton != null) quitButton.clicked += QuitClick;
        }
    }

    private void StartClick()
    {
        Debug.Log("StartClick");
        // Loading by name requires the scene to be listed in the build's scene list.
        SceneManager.LoadScene("TilesSample");
    }

    private void QuitClick()
    {
        Debug.Log("QuitClick");
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
}

using UnityEngine;

/// <summary>
/// Moves the main menu panel and the game banner out of the way of the level picker and the
/// loading fade, and back.
/// </summary>
public class MainMenuAnimator : MonoBehaviour
{
    GameObject _mainMenuPanel;
    GameObject _gameBanner;

    void Start()
    {
        _mainMenuPanel = GameObject.Find("MainMenuPanel");
        _gameBanner = GameObject.Find("GameNameBanner");
    }

    public void StartAnimationBackward()
    {
        _mainMenuPanel.SetActive(false);
        _gameBanner.SetActive(false);
    }

    public void StartAnimationForward()
    {
        _mainMenuPanel.SetActive(true);
        _gameBanner.SetActive(true);
    }
}

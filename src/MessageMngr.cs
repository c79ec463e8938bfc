using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// The on-screen message the UIBuilder makes: shows a localized line for a few seconds.
/// </summary>
public class MessageMngr : MonoBehaviour
{
    public Text _text;
    public float showTime = 3f;

    void Start()
    {
        _text.gameObject.SetActive(false);
    }

    public void WallDestroyed()
    {
        Show(LanguageManager.Instance.GetTextValue("Message.WallDestroyed"));
    }

    void Show(string message)
    {
        _text.text = message;
        _text.gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", showTime);
    }

    void Hide()
    {
        _text.text = string.Empty;
        _text.gameObject.SetActive(false);
    }
}

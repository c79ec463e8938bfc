/*
 * Sets up the localization manager to persist across scenes. It picks the device culture when that
 * culture is supported, and falls back to "en" otherwise.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageMngr : MonoBehaviour
{
    void Start()
    {
        LanguageManager.SetDontDestroyOnLoad();

        LanguageManager languageManager = LanguageManager.Instance;

        languageManager.defaultLanguage = "en";

        SmartCultureInfo systemLanguage = languageManager.GetDeviceCultureIfSupported();

        if (systemLanguage != null)
        {
            languageManager.ChangeLanguage(systemLanguage);
        }
        else
        {
            languageManager.ChangeLanguage("en");
        }

        print(languageManager.GetDeviceCultureIfSupported());
    }
}

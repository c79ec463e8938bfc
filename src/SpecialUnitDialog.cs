using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// The speech bubble beside the luchador and taco van faces: a hint on how to place the unit, or
/// the alert that the chosen spot is taken.
/// </summary>
public class SpecialUnitDialog : MonoBehaviour
{
    public enum SpecialUnitType { none, luchador, tacoVan }

    public SpecialUnitType type;
    public Text _text;

    void Start()
    {
        ShowDialog();
    }

    public void ShowDialog()
    {
        _text.text = LanguageManager.Instance.GetTextValue("SpecialUnitDialog." + type.ToString());
    }

    public void ShowAlertDialog()
    {
        _text.text = LanguageManager.Instance.GetTextValue("SpecialUnitDialog.Alert");
    }
}

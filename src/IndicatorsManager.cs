/*
 * Keeps the unit selection outlines and the invasion button in step with special-unit placement.
 * Preparing a luchador or taco van cancels the other's pending placement, shows only the chosen
 * outline and hides the invasion button; a spawn or cancel returns to the default outline. The
 * button returns only when invasion is possible and neither manager has a special spawn pending.
 * Start finds everything by tag and object name.
 */
using UnityEngine;

public class IndicatorsManager : MonoBehaviour
{
    LuchadorMngr _luchadorMngr;
    TacoVanMngr _tacoVanMngr;
    InvasionCommand _invasionCommand;

    GameObject mexieOutline, luchadorOutline, tacoVanOutline;

    void Start()
    {
        _invasionCommand = GameObject.FindGameObjectWithTag("InvasionCommand").GetComponent<InvasionCommand>();
        _luchadorMngr = GameObject.FindGameObjectWithTag("LuchadorManager").GetComponent<LuchadorMngr>();
        _tacoVanMngr = GameObject.FindGameObjectWithTag("TacoVanManager").GetComponent<TacoVanMngr>();
        mexieOutline = GameObject.Find("GringoIndicator").transform.Find("Outline").gameObject;
        luchadorOutline = GameObject.Find("LuchadorIndicator").transform.Find("Outline").gameObject;
        tacoVanOutline = GameObject.Find("TacoVanIndicator").transform.Find("Outline").gameObject;

        // Starts on the default outline.
        UpdateOutlines( SpecialUnitDialog.SpecialUnitType.none );
    }

    public void CancelSpecialUnitSpan()
    {
        _luchadorMngr.CancelSpan();
        _tacoVanMngr.CancelSpan();

        UpdateOutlines(SpecialUnitDialog.SpecialUnitType.none);
    }

    public void SpecialUnitPrepared( SpecialUnitDialog.SpecialUnitType type )
    {
        // For the none type neither placement is cancelled nor outlines changed, though the button
        // is still hidden.
        switch( type )
        {
            case SpecialUnitDialog.SpecialUnitType.luchador:
                _tacoVanMngr.CancelSpan();
                UpdateOutlines(SpecialUnitDialog.SpecialUnitType.luchador);
            break;

            case SpecialUnitDialog.SpecialUnitType.tacoVan:
                _luchadorMngr.CancelSpan();
                UpdateOutlines(SpecialUnitDialog.SpecialUnitType.tacoVan);
            break;
        }

        if( _invasionCommand.invasionPossible )
        {
            _invasionCommand.HideButton();
        }
    }

    public void SpecialUnitSpawnedOrCanceled()
    {
        if( _invasionCommand.invasionPossible &&
            !_luchadorMngr.nextSpanIsLuchador &&
            !_tacoVanMngr.nextSpanIsTacoVan )
        {
            _invasionCommand.ShowButton();
        }

        UpdateOutlines(SpecialUnitDialog.SpecialUnitType.none);
    }

    /// <summary>
    /// For each handled type exactly one of the three outlines is active; any other value leaves
    /// them as they are.
    /// </summary>
    void UpdateOutlines( SpecialUnitDialog.SpecialUnitType type )
    {
        switch( type )
        {
            case SpecialUnitDialog.SpecialUnitType.luchador:
                mexieOutline.SetActive(false);
                luchadorOutline.SetActive(true);
                tacoVanOutline.SetActive(false);
            break;

            case SpecialUnitDialog.SpecialUnitType.tacoVan:
                mexieOutline.SetActive(false);
                luchadorOutline.SetActive(false);
                tacoVanOutline.SetActive(true);
            break;

            case SpecialUnitDialog.SpecialUnitType.none:
                mexieOutline.SetActive(true);
                luchadorOutline.SetActive(false);
                tacoVanOutline.SetActive(false);
            break;
        }
    }
}

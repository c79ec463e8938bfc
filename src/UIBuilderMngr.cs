/*
 * Builds the in-game UI overlays in Awake by instantiating each prefab under the scene object
 * named UI and storing the instances in hidden public fields for other scripts. Every instance
 * except the message starts inactive. The background, options and level-completed panels are moved
 * to the end of the sibling list in that order, so the later ones draw above the earlier ones.
 */
using UnityEngine;
 

public class UIBuilderMngr : MonoBehaviour
{
    public GameObject levelCompletedPanelPrefab;
    public GameObject optionsPanelPrefab;
    public GameObject messagePrefab;
    public GameObject policeIndicatorPrefab;
    public GameObject luchadorFacePrefab;
    public GameObject tacoVanPrefab;
    public GameObject backgroundPrefab;

    [HideInInspector]
    public GameObject levelCompletedPanel;
    [HideInInspector]
    public GameObject optionsPanel;
    [HideInInspector]
    public GameObject message;
    [HideInInspector]
    public GameObject policeIndicator;
    [HideInInspector]
    public GameObject luchadorFace;
    [HideInInspector]
    public GameObject tacoVan;
    [HideInInspector]
    public GameObject background;

    // Use this for initialization
    void Awake()
    {
        // Every later SetParent call depends on an object named UI being present in the scene.
        GameObject UI = GameObject.Find("UI");

        // Police arrived indicator
        policeIndicator = Instantiate(policeIndicatorPrefab);
        // With worldPositionStays false, the prefab keeps its local layout relative to UI instead
        // of keeping its world position.
        policeIndicator.transform.SetParent(UI.transform, false);
        policeIndicator.transform.localScale = new Vector3(1f, 1f, 1f);        
        policeIndicator.SetActive(false);

        // Message
        message = Instantiate(messagePrefab);
        message.transform.SetParent(UI.transform, false);
        message.transform.localScale = new Vector3(1f, 1f, 1f);

        // Luchador
        luchadorFace = Instantiate(luchadorFacePrefab);
        luchadorFace.transform.SetParent(UI.transform, false);
        luchadorFace.transform.localScale = new Vector3(0.92f, 0.92f, 1f);
        luchadorFace.SetActive(false);

        // TacoVan
        tacoVan = Instantiate(tacoVanPrefab);
        tacoVan.transform.SetParent(UI.transform, false);
        tacoVan.transform.localScale = new Vector3(0.92f, 0.92f, 1f);
        tacoVan.SetActive(false);
        
        // Background
        background = Instantiate(backgroundPrefab);
        background.transform.SetParent(UI.transform, false);
        background.transform.localScale = new Vector3(1f, 1f, 1f);
        background.transform.SetAsLastSibling();
        background.SetActive(false);

        // Options
        optionsPanel = Instantiate(optionsPanelPrefab);
        optionsPanel.transform.SetParent(UI.transform, false);
        optionsPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        optionsPanel.transform.SetAsLastSibling();
        optionsPanel.SetActive(false);

        // LevelCompleted
        levelCompletedPanel = Instantiate(levelCompletedPanelPrefab);
        levelCompletedPanel.transform.SetParent(UI.transform, false);
        levelCompletedPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        levelCompletedPanel.transform.SetAsLastSibling();
        levelCompletedPanel.SetActive(false);

        


    }

}

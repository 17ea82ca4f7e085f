/*
 * Tab handler for the tactics panel: it opens the esoteric panel on start and activates the
 * matching panel for each page button. Close deactivates this object; opening a page never hides
 * the others.
 */
using UnityEngine;

public class TacticsHandler : MonoBehaviour{

    void Start()
    {
        SceneControl.EsotericUp.gameObject.SetActive(true);
    }

    /// <summary>
    /// Dispatches on the clicked object's name; unknown names are ignored.
    /// </summary>
    void ClickBtn(GameObject go)
    {
        if (go.name == "Page0")
        {
            SceneControl.EsotericUp.gameObject.SetActive(true);
        }else if (go.name=="Page1")
        {
            SceneControl.SkillPanel.gameObject.SetActive(true);
        }else if (go.name=="Page2")
        {
            SceneControl.FormationPanel.gameObject.SetActive(true);
        }else if (go.name=="Page3")
        {
            SceneControl.ElementPanel.gameObject.SetActive(true);
        }else if (go.name=="Close")
        {
            this.gameObject.SetActive(false);
        }
    }
}

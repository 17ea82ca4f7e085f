/*
 * Shows and hides the blacksmith and character panels through SceneControl's static panel
 * references. Opening the strengthen panel ticks the Page1 checkbox and then passes the chosen
 * equipment and baby IDs to StrengthenController.
 */
using System.Xml.Serialization;
using UnityEngine;
using AssemblyCSharp;

public class BlacksmithController : MonoBehaviour
{

    public BlacksmithController()
    {
    }

    private void Close()
    {
        // The character click handler runs first, so hiding both panels afterwards decides their
        // final state.
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().OnClickCharacter();
        SceneControl.BlacksmithPanel.SetActive(false);
        SceneControl.CharacterPanel.SetActive(false);
    }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }


    /// <summary>
    /// open the strengthen panel with the given equipment chosen
    /// </summary>
    public void OpenStrengthenPanel(int equipmentID, int babyID)
    {
        // Both panels are shown and Page1 ticked before the IDs reach StrengthenController.
        OpenStrengthenPanelS();
        SceneControl.StrengthenPanel.GetComponent<StrengthenController>().ChooseMyStrengthenEquipment(equipmentID, babyID);
    }
    public void OpenStrengthenPanelS()
    {
        SceneControl.BlacksmithPanel.SetActive(true);
        SceneControl.CharacterPanel.SetActive(true);
        // Expects a BG/Page/Page1 child carrying a UICheckbox under this object.
        transform.Find("BG/Page").FindChild("Page1").GetComponent<UICheckbox>().isChecked = true;
    }
    /// <summary>
    /// 装备详细面板 
    /// </summary>    
    private void OnClickEquipment(GameObject gameObject)
    {
        SceneControl.SceneControlSelf.GetComponent<HomeController>().OnClickCharacter();
        // For Page5, the character panel stays as HomeController left it.
        if (gameObject.name != "Page5")
            SceneControl.CharacterPanel.SetActive(true);
    }
}

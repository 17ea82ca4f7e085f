/*
 * Switches the jewel window between its panels and tabs. OpenInlayPanel and OpenCompoundPanel open
 * the window on the inlay or compound tab, then pass the chosen equipment or gem to that panel's
 * controller. Tab clicks swap the gem panel with the character panel.
 */
using UnityEngine;
using Client;

public class JewelScript : MonoBehaviour {
    /// <summary>
    /// Calls OnClickCharacter before hiding the jewel, gem and character panels.
    /// </summary>
    private void Close() {
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().OnClickCharacter();
        SceneControl.jewelPanel.SetActive(false);
        SceneControl.GemPanel.SetActive(false);
        SceneControl.CharacterPanel.SetActive(false);
    }

    /// <summary>
    /// 铸魂使用该接口打开铸魂界面
    /// </summary>
    /// <param name="equipmentID">选中的装备的ID</param>
    public void OpenInlayPanel(int equipmentID) {
        // The window is opened first, and ChooseMyInlayEquipment then draws into the inlay panel.
        OpenInlayPanelS();
        SceneControl.InlayPanel.GetComponent<InlayController>().ChooseMyInlayEquipment(equipmentID);
    }

    /// <summary>
    /// 打开镶嵌面板接口，打开通过这个
    /// </summary>
    public void OpenInlayPanelS() {
        SceneControl.jewelPanel.SetActive(true);
        SceneControl.CharacterPanel.SetActive(true);
        transform.Find("BG/Page").FindChild("Page2").GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// 合成使用该接口打开合成页面
    /// </summary>
    /// <param name="gemID">要合成的宝石ID</param>
    public void OpenCompoundPanel(int gemID) {
        OpenCompoundPanelS();
        SceneControl.CompoundPanel.GetComponent<CompoundController>().ChooseMyCompoundGem(gemID);
    }

    /// <summary>
    /// 打开合成面板接口，打开通过这个
    /// </summary>
    public void OpenCompoundPanelS() {
        SceneControl.jewelPanel.SetActive(true);
        SceneControl.CharacterPanel.SetActive(false);
        SceneControl.GemPanel.SetActive(true);
        // Page2 is cleared as the starting tab before Page3 is checked.
        transform.Find("BG/Page").FindChild("Page2").GetComponent<UICheckbox>().startsChecked = false;
        transform.Find("BG/Page").FindChild("Page3").GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// 铸魂界面页签点击触发
    /// </summary>
    /// <param name="gameObject">点击的页签</param>
    private void OnClickEquipment(GameObject gameObject) {
        SceneControl.SceneControlSelf.GetComponent<HomeController>().OnClickCharacter();
        // Leaving the Page3 tab while the gem panel is shown brings the character panel back.
        // Entering Page3 shows the gem panel with its close button hidden, unlike a hole click in
        // InlayController, which shows that button.
        if (gameObject.name != "Page3" && SceneControl.GemPanel.activeSelf == true) {
            SceneControl.GemPanel.SetActive(false);
            SceneControl.CharacterPanel.SetActive(true);
        }
        if (gameObject.name == "Page3" && SceneControl.GemPanel.activeSelf == false) {
            SceneControl.GemPanel.SetActive(true);
            SceneControl.GemPanel.transform.FindChild("BG/Close").gameObject.SetActive(false);
            SceneControl.CharacterPanel.SetActive(false);
        }
    }
}

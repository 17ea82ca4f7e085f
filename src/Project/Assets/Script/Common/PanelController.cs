/*
 * Refreshes this object's UIPanel, if one exists, every time the object is enabled.
 */
using UnityEngine;

public class PanelController : MonoBehaviour {
    void OnEnable()
    {
        UIPanel panel = transform.GetComponent<UIPanel>();
        if (panel != null)
            panel.Refresh();
    }
}

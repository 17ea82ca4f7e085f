/*
 * Shows one tower layer marker: assigning a copy looks up its sort row by group and copy id and
 * labels the node with the layer number, while null hides the node.
 */
using UnityEngine;
using System.Linq;
using GameServer.Model;

public class TowerNode : MonoBehaviour {
    private Base_Copy baseCopy;
    private Base_Copy_Sort baseCopySort;

    public UILabel Label;

    public Base_Copy BaseCopy
    {
        get { return baseCopy; }
        set
        {
            baseCopy = value;
            if (baseCopy != null)
            {
                baseCopySort = Client.GameFileData.BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == BaseCopy.group_id && c.copy_id == BaseCopy.copy_id);
            }
            else
            {
                baseCopySort = null;
            }
            UpdateInfo();
        }
    }

    void UpdateInfo()
    {
        if (BaseCopy == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        Label.text = "第" + BaseCopy.copy_id + "层";
    }
}

/*
 * Drives a world map of city buttons and switches between it, the home UI and a single city view.
 * Opening the map hides the home UI and shows only those city children whose name, parsed as a
 * scene number, matches a type-1 copy group within the role's level. EnterCity stores that group
 * in CitysControl's static field and swaps the map for the city view. PathFind chains activation,
 * EnterCity and a building click to jump straight to one stage.
 */
using System.Linq;
using UnityEngine;
using GameServer.Model;

public class CopyControl : MonoBehaviour {
    public static int triggerBackCityId;
    public CitysControl city;

    void Awake () {
        // The clip width shrinks as the screen gets wider, measured at a height of 640 units; e.g.
        // 1136×640 gives 4544 − 1136 = 3408.
        transform.FindChild ("WorldMap").GetComponent<UIPanel> ().clipRange =
            new Vector4 (0, -80, 4544 - Screen.width * 640 / Screen.height, 1920);
    }

    void OnEnable () {
        OpenWorldMap ();
    }

    void CloseWorldMap () {
        HomeController homeController = SceneControl.SceneControlSelf.GetComponent<HomeController> ();
        if (homeController != null) {
            homeController.OpenHomeUI ();

            AudioSource homeControllerAudiosource = homeController.GetComponent<AudioSource> ();
            homeControllerAudiosource.Stop ();
            // Leaving the map restarts the home music with the jiaYuan clip.
            homeControllerAudiosource.clip = homeController.jiaYuan;
            homeControllerAudiosource.Play ();
        }
        transform.gameObject.SetActive (false);
    }

    public void OpenWorldMap () {
        HomeController homeController = SceneControl.SceneControlSelf.GetComponent<HomeController> ();
        if (homeController != null) {
            homeController.CloseHomeUI ();
        }

        transform.FindChild ("WorldMap/Citys").gameObject.SetActive (true);
        transform.FindChild ("Back").gameObject.SetActive (true);
        city.gameObject.SetActive (false);
        // Every city child's name must parse as an integer, since CityToBaseGroup calls int.Parse
        // on it.
        foreach (Transform item in transform.FindChild("WorldMap/Citys")) {
            Base_Copy_Group baseGroup = CityToBaseGroup (item);
            if (baseGroup != null && baseGroup.group_level <= Client.GameRoleData.RoleData.roleInfo.role_level) {
                item.FindChild ("Name").GetComponent<UILabel> ().text = baseGroup.group_name;
                item.FindChild ("Level").GetComponent<UILabel>().text = baseGroup.introduction;
                item.gameObject.SetActive (true);
            } else {
                item.gameObject.SetActive (false);
            }
        }
    }

    public Transform BaseGroupToCity (Base_Copy_Group mBaseGroup) {
        // Only type-1 groups map to cities, and the child is found by group_scene, the reverse of
        // CityToBaseGroup.
        if (mBaseGroup == null || mBaseGroup.group_type != 1) {
            return null;
        }
        return transform.FindChild ("WorldMap/Citys/" + mBaseGroup.group_scene);
    }

    public Base_Copy_Group CityToBaseGroup (Transform mCity) {
        if (mCity == null) {
            return null;
        }
       return Client.GameFileData.BaseData.baseCopyGroup.FirstOrDefault (c => c.group_scene == int.Parse(mCity.name) && c.group_type == 1);
    }

    public void EnterCity (GameObject go) {
        // The group is stored before the city view is activated.
        CitysControl.baseGroup = CityToBaseGroup (go.transform);

        city.gameObject.SetActive (true);

        transform.FindChild ("WorldMap/Citys").gameObject.SetActive (false);
        transform.FindChild ("Back").gameObject.SetActive (false);
    }

    public void PathFind (int mGroupScene, int mCopyScene) {
        // Activating the object runs OnEnable, and so OpenWorldMap, before the city is entered.
        gameObject.SetActive (true);
        city.gameObject.SetActive (false);
        EnterCity (transform.FindChild ("WorldMap/Citys/" + mGroupScene).gameObject);
        // This path is relative to this object rather than to WorldMap; e.g. group 3 and copy 12
        // give "Citys/3/Building/12/Build".
        city.OnBuildClick (transform.FindChild ("Citys/" + mGroupScene + "/Building/" + mCopyScene + "/Build").gameObject);
    }
}

/*
 * Fills a challenge popup from a player name and an integer array, and hides itself when that data
 * is missing. OnEnable appends array values to labels, builds the player sprite from two entries
 * and fills baby slots from pairs of entries. OnDisable strips the appended values, clears the
 * data and resets the grid's isInvoking flag.
 */
using UnityEngine;

public class CopyChallengeControl : MonoBehaviour {
    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public int[] otherMsg;
    public UILabel nameLable;
    public UILabel[] labels;
    public UISprite player;
    public Transform[] babys;
    public CopyGridControl copyGrid;

    void OnEnable () {
        // At least five entries are needed, since indices 3 and 4 build the sprite name.
        if (playerName == string.Empty || otherMsg == null || otherMsg.Length < 5) {
            gameObject.SetActive (false);
            return;
        }
        nameLable.text = playerName;
        for (int i = 0; i < labels.Length; i++) {
            // This appends, so OnDisable must remove the value before the next fill, and there
            // must be no more labels than otherMsg entries.
            labels[i].text += otherMsg[i];
        }

        // E.g. entries 2 and 5 give the sprite name "2-5".
        player.spriteName = otherMsg[3] + "-" + otherMsg[4];
        player.MakePixelPerfect ();

        for (int i = 0; i < babys.Length; i++) {
            UISprite icon = babys[i].FindChild ("Icon").GetComponent<UISprite> ();
            // Slot i reads the pair at 2i+5 and 2i+6; with nine entries, slots 0 and 1 are filled
            // and slot 2 shows the placeholder.
            if (i * 2 + 6 < otherMsg.Length) {
                Client.CommonMethod.SetSprite (Client.GameDataType.BabyHead, otherMsg[i * 2 + 5], icon, otherMsg[i * 2 + 6]);
                babys[i].FindChild ("Profession").gameObject.SetActive (true);
                babys[i].FindChild ("Quality").gameObject.SetActive (true);
            } else {
                icon.atlas = Resources.Load<UIAtlas> ("Common/Atlases/Icon");
                icon.spriteName = "wenhao";
                icon.MakePixelPerfect ();
                babys[i].FindChild ("Profession").gameObject.SetActive (false);
                babys[i].FindChild ("Quality").gameObject.SetActive (false);
            }
        }
    }
    
    void OnDisable () {
        for (int i = 0; otherMsg != null && i < labels.Length; i++) {
            labels[i].text = labels[i].text.Replace (otherMsg[i].ToString (), string.Empty);
        }
        playerName = string.Empty;
        otherMsg = null;
        copyGrid.isInvoking = false;
    }

    void OnCloseClick () {
        gameObject.SetActive (false);
    }

    void OnPKClick () {
        Client.Env.TheU3DClient.BeginInvokeServiceService (108);
    }
}

/*
 * Lets the player drag a pending gem out of an inlay hole to remove it before it is sent. Pressing
 * a slot makes a floating copy of its icon that follows the pointer. On release the copy is
 * destroyed, and if the pointer is outside the slot's Background bounds, that hole is set to 0 in
 * InlayController.myTemporaryMetagems and the slot is cleared. Dropping the gem back inside the
 * slot keeps it.
 */
using UnityEngine;
using GameServer.Model;
using Client;

public class GemDrag : MonoBehaviour {
    GameObject clone;
    Vector3 mousePos;
    Vector3 mouseMovePos;

    private void OnPress(bool isDown) {
        // Acts only when equipment is chosen, the hole holds no gem in the loaded list (value 0 or
        // -1), and the icon is not the sprite named _0030_suo. The hole index comes from the slot
        // name after its three-character prefix.
        if (SceneControl.InlayPanel.GetComponent<InlayController>().myInlayEquipmentId > 0
            && SceneControl.InlayPanel.GetComponent<InlayController>().myMetagems
            [int.Parse(gameObject.name.ToString().Substring(3))] <= 0
            && transform.FindChild("Icon").GetComponent<UISprite>().spriteName != "_0030_suo") {
            if (isDown == true) {
                // No copy is made when the icon has no atlas.
                if (transform.FindChild("Icon").GetComponent<UISprite>().atlas != null) {
                    Clone();                    
                }
            }
            else {
                Destroy(clone);
                transform.FindChild("Icon").gameObject.SetActive(true);
                
                mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                // Converts the release point into the slot's local space, so the slot centre
                // becomes the origin.
                mousePos = transform.InverseTransformPoint(SceneControl.WindowCamera.transform.camera.ScreenToWorldPoint(mousePos));
                // The slot reaches half the Background scale on each side of the origin. For
                // example, with an x scale of 80, a release at local x 50 is outside and clears
                // the hole, while x 30 is inside and keeps it.
                if (mousePos.x + transform.FindChild("Background").localScale.x * 0.5 < 0
                    || mousePos.x - transform.FindChild("Background").localScale.x * 0.5 > 0
                    || mousePos.y + transform.FindChild("Background").localScale.y * 0.5 < 0
                    || mousePos.y - transform.FindChild("Background").localScale.y * 0.5 > 0) {
                    SceneControl.InlayPanel.GetComponent<InlayController>().myTemporaryMetagems[
                        int.Parse(gameObject.name.ToString().Substring(3))]
                        = 0;
                    GeneralFunction.SetMyGemPartsNone(transform);
                }
            }
        }
    }

    private void OnDrag(Vector2 delta) {
        if (clone != null) {
            mouseMovePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            clone.transform.position = SceneControl.WindowCamera.transform.camera.ScreenToWorldPoint(mouseMovePos);
            // Only x and y follow the pointer; local z is reset to -5 on every drag event.
            clone.transform.localPosition = new Vector3(clone.transform.localPosition.x, clone.transform.localPosition.y, -5);
        }
    }

    private void Clone() {
        mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        mousePos = SceneControl.WindowCamera.transform.camera.ScreenToWorldPoint(mousePos);

        // The copy is parented to the popup panel and given layer 8 and the icon's scale, and the
        // original icon stays hidden until release.
        clone = Instantiate(gameObject.transform.FindChild("Icon").gameObject, transform.position, Quaternion.identity) as GameObject;
        clone.transform.parent = SceneControl.PopUpPanel.transform;
        clone.layer = 8;
        clone.transform.localScale = transform.FindChild("Icon").localScale;
        clone.transform.position = mousePos;
        clone.transform.localPosition = new Vector3(clone.transform.localPosition.x, clone.transform.localPosition.y, -5);
        transform.FindChild("Icon").gameObject.SetActive(false);
    }
}

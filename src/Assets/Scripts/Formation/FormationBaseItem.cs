/*
 * Keeps the shared state and drag behaviour for formation slots and list items. RefreshInfo
 * decides whether the slot holds the player, a baby with matching base data, or nothing, and sets
 * isMoveable to match. OnPress and OnDrag move tfMove under the pointer while dragging and snap it
 * back on release. Subclasses assign HandleDrop to redraw themselves after a drop swap.
 */
using UnityEngine;
using System.Linq;

public class FormationBaseItem : MonoBehaviour {
    protected Vector3 iconPos;
    protected Vector3 iconDelta;
    public bool isMoveable = true;
    public Transform tfMove;

    [HideInInspector]
    public bool isPlayer;
    [HideInInspector]
    public GameServer.Model.Role_Baby roleBaby;
    [HideInInspector]
    public GameServer.Model.Base_Baby baseBaby;

    public delegate void FormationDelegate();
    public FormationDelegate HandleDrop;
    
    /// <summary>
    /// A baby is kept only when some Base_Baby matches both its type id and its gradation;
    /// otherwise the slot is treated as empty and cannot be dragged.
    /// </summary>
    public void RefreshInfo(bool mIsPlayer, GameServer.Model.Role_Baby mRoleBaby) {
        if (mIsPlayer) {
            this.isPlayer = true;
            this.roleBaby = null;
            this.baseBaby = null;
            this.isMoveable = true;
        }
        else if (mRoleBaby != null) {
            this.isPlayer = false;
            this.baseBaby = Client.GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == mRoleBaby.baby_type_id && c.baby_gradation == mRoleBaby.baby_gradation);
            if (this.baseBaby == null) {
                this.roleBaby = null;
                this.isMoveable = false;
            }
            else {
                this.roleBaby = mRoleBaby;
                this.isMoveable = true;
            }
        }
        else {
            this.isPlayer = false;
            this.roleBaby = null;
            this.baseBaby = null;
            this.isMoveable = false;
        }
    }

    protected virtual void OnPress(bool isPressed) {
        if (!this.isMoveable || !this.tfMove) {
            return;
        }
        if (isPressed) {
            // The resting position is stored here so that the release branch can snap tfMove back
            // to it.
            this.iconPos = this.tfMove.localPosition;
        }
        else {
            this.tfMove.localPosition = this.iconPos;
        }
    }

    protected virtual void OnDrag(Vector2 delta) {
        if (!this.isMoveable || !this.tfMove) {
            return;
        }
        // delta is ignored: tfMove follows the mouse's world point but keeps its own z, so its
        // depth is unchanged.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = this.tfMove.position.z;
        this.tfMove.position = pos;
    }
}

/*
 * Base behaviour for a draggable slot. It lazily builds an ItemData from the child "Icon" sprite
 * and "Label" label. On press it raises the icon, during a drag the icon follows the pointer, and
 * on release it snaps back, with the label and an optional "Quality" child kept aligned to the
 * icon. Empty slots, and slots with isMoving off, ignore press and drag, and OnDrop and OnClick
 * are empty hooks for subclasses.
 */
using Client;
using UnityEngine;

public class ItemControl : MonoBehaviour 
{
	/// <summary>
	/// iconPos is the icon's resting position to restore on release, and iconDelta is the label's
	/// offset from the icon.
	/// </summary>
	protected Vector3 iconPos;
	protected Vector3 iconDelta;
	protected ItemData itemData;
	public bool isMoving = true;

	/// <summary>
	/// 格子数据
	/// </summary>
	public virtual ItemData ItemData {
		// The child objects "Icon" and "Label" must exist, otherwise the lookups here fail on
		// first access.
		get {
			if (itemData == null) {
				UISprite iconSprite = transform.FindChild("Icon").GetComponent<UISprite>();
				UILabel numLabel = transform.FindChild("Label").GetComponent<UILabel>();
				itemData = new ItemData(iconSprite, numLabel);
			}
			return itemData;
		}
	}

	#region Move
	/// <summary>
	/// Mouse down event is implemented as a pick-up / put-down logic.
	/// </summary>

	protected virtual void OnPress (bool isPressed)
	{
        // 判断是否为空格子
        if (ItemData.ItemType == GameDataType.Null || !isMoving) return;
		// On press the icon's depth goes up by 1 and it moves -5 on z. On release both changes are
		// undone and the icon returns to iconPos.
		if (isPressed)
		{
            iconPos = ItemData.itemSprite.transform.localPosition;
			if (ItemData.itemLabel != null) 
				iconDelta = ItemData.itemLabel.transform.localPosition - ItemData.itemSprite.transform.localPosition;
			ItemData.itemSprite.depth++;
			ItemData.itemSprite.transform.localPosition = ItemData.itemSprite.transform.localPosition + new Vector3(0f, 0f, -5f);
		}
		else
		{
			ItemData.itemSprite.depth--;
			ItemData.itemSprite.transform.localPosition = iconPos;
		}
		// The label is re-placed at the icon position plus the saved offset, so it moves with the
		// icon.
		if (ItemData.itemLabel != null) 
			ItemData.itemLabel.transform.localPosition = ItemData.itemSprite.transform.localPosition + iconDelta;

		// Set quality sprite center
		if (transform.FindChild("Quality") != null) 
			transform.FindChild("Quality").localPosition = ItemData.itemSprite.transform.localPosition;
	}

	protected virtual void OnDrag (Vector2 delta)
	{
        // 判断是否为空格子
        if (ItemData.ItemType == GameDataType.Null || !isMoving) return;
		// The icon follows the mouse through Camera.main but keeps its z, so the -5 offset from
		// the press is preserved.
		Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		position.z = ItemData.itemSprite.transform.position.z;
		ItemData.itemSprite.transform.position = position;

		if (ItemData.itemLabel != null) 
			ItemData.itemLabel.transform.localPosition = ItemData.itemSprite.transform.localPosition + iconDelta;

		// Set quality sprite center
		if (transform.FindChild("Quality") != null) 
			transform.FindChild("Quality").localPosition = ItemData.itemSprite.transform.localPosition;
	}
	#endregion

	#region Drop
	/// <summary>
	/// Called when the dragged object get dropped
	/// </summary>
	/// <param name="go">Game object under the cursor</param>

	protected virtual void OnDrop (GameObject go) 
	{
	}
	#endregion

	#region Click
	/// <summary>
	/// Mouse Click event
	/// </summary>
	protected virtual void OnClick () 
	{
	}
	#endregion
}

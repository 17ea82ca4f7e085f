/*
 * Shows a skill-name banner and fades it out: the "bg" and "Sprite" children are switched on at
 * full alpha, the sprite's alpha steps down 1 → 0.75 → 0.5 → 0.25, then both children are hidden
 * and the object destroys itself.
 */
using UnityEngine;

public class BattleAnimationControl : MonoBehaviour {

	void SetSkillNameAtStart()
    {
        // Both children must be re-enabled here, because the last fade step turns them off.
        transform.FindChild("bg").gameObject.SetActive(true);
        transform.FindChild("Sprite").gameObject.SetActive(true);
        transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 1;
    }

    void SetSkillNameAt58()
    {
        transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0.75f;
    }

    void SetSkillNameAt62()
    {
        transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0.5f;
    }

    void SetSkillNameAt66()
    {
        transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0.25f;
    }

    void SetSkillNameAt70()
    {
        // Alpha is also zeroed after hiding, so the sprite stays invisible if it is enabled again
        // before the start step resets it.
        transform.FindChild("bg").gameObject.SetActive(false);
        transform.FindChild("Sprite").gameObject.SetActive(false);
        transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0;
    }

    void SetDestroyAtEnd()
    {
        Destroy(gameObject);
    }
}

/*
 * Points a sprite animation at a pet's frames: an unknown pet type hides it, and otherwise it
 * loads the pet's atlas and loops the frames named by model plus action.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;

/// <summary>
/// 大厅里跟随玩家的宠物
/// </summary>
public class PetScript : MonoBehaviour
{
    /// <summary>
    /// 播放宠物动作："hx" 站立，"pd" 跑动；没有宠物时隐藏
    /// </summary>
    public static void SetPetAnimation(UISpriteAnimation mAnimation, string mAction, int mPetTypeId)
    {
        Base_Pet basePet = GameFileData.BaseData.basePets.FirstOrDefault(c => c.pet_type_id == mPetTypeId);
        if (basePet == null)
        {
            mAnimation.gameObject.SetActive(false);
            return;
        }
        string prefix = basePet.pet_model + mAction;
        // An equal prefix means this action is already playing, so returning skips reloading the
        // atlas and restarting the frames.
        if (mAnimation.namePrefix == prefix)
        {
            return;
        }
        mAnimation.mSprite.atlas = Resources.Load<UIAtlas>("Pet/" + basePet.pet_atlas);
        mAnimation.namePrefix = prefix;
        mAnimation.loop = true;
        mAnimation.Reset();
        mAnimation.gameObject.SetActive(true);
    }
}

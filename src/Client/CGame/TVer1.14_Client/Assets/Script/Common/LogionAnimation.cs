/*
 * Two steps of the login intro. StartAnimation swaps the animated title for the static one, starts
 * both title tweens and enables LoginScript. StartButtonAnimation starts the first TweenPosition
 * on each button.
 */
using UnityEngine;

public class LogionAnimation : MonoBehaviour {
    public GameObject AnimationZi;
    public GameObject Zi;
    public TweenPosition HongTiao;
    public TweenPosition Yingwenzi;
    public Transform BtnEnterGame;
    public Transform BtnLoginRegist;
    /// <summary>
    /// GetComponent runs on every access, so LoginScript must be on this same GameObject.
    /// </summary>
    public LoginScript loginScript{
        get{
            return transform.GetComponent<LoginScript>();
        }
    }

    private void StartAnimation(){
        
       AnimationZi.SetActive(false);
       Zi.SetActive(true);
       Yingwenzi.enabled = true;
        HongTiao.enabled = true;
        loginScript.enabled = true;
    }


    private void StartButtonAnimation()
    {
        BtnEnterGame.GetComponents<TweenPosition>()[0].enabled = true;
        BtnLoginRegist.GetComponents<TweenPosition>()[0].enabled = true;
        
    }
}

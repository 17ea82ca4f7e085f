/*
 * Scrolls this cloud left at 60 units per second toward a point set by the copy transform's
 * position. On reaching it, the cloud gets a random foreground material and moves back off the
 * right side.
 */
using UnityEngine;
using Client;

public class CloudControl : MonoBehaviour
{
    public Transform copy;
    Vector3 movePos;
	// Use this for initialization
	void Start ()
    {
        SetCloud();
	}
	
	// Update is called once per frame
	void Update ()
    {
        movePos = new Vector3(-568f, 0, 0) - copy.localPosition;

        transform.localPosition = Vector3.MoveTowards(transform.localPosition, movePos, 60 * Time.deltaTime);// 变化过程   c位置渐变到目标位置
       
        if (transform.localPosition.x <= movePos.x)
        {
            SetCloud();
        }
	}

    #region --  设置浮云 -- SetCloud ()
    /// <summary>
    ///  设置浮云
    /// </summary>
    void SetCloud()
    {
        UITexture texture = this.transform.GetComponent<UITexture>();
        texture.material = Resources.Load("Copy/Picture/Foreground/" + Env.Rnd.Next(1, 7), typeof(Material)) as Material;
        texture.MakePixelPerfect();
        // Scale triples on every reset. The new x sits Screen.width plus scale.x to the right of
        // the target.
        this.transform.localScale *= 3;
        transform.localPosition = new Vector3(-568 + Screen.width + transform.localScale.x - copy.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }
    #endregion
} 

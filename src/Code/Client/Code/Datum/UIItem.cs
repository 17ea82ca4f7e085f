using UnityEngine;

/// <summary>
/// 可按下的界面元素(PressDelegate 的参数)
/// </summary>
public class UIItem : MonoBehaviour
{
}

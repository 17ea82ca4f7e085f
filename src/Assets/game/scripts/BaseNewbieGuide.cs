/*
 * Plain data holders for newbie-guide records: a container list holds guide entries, and each
 * entry holds its trigger fields plus a list of per-step display settings.
 */
using UnityEngine; 
using System.Collections.Generic;

public class BaseNewbieGuide
{
    public int newbieGuideID; //任务ID
    public string triggerType; //触发条件
    public int triggerID; //触发ID
    public int triggerLevel;//触发等级
    public List<BaseNewbieGuideInformation> baseNewbieGuideInformation;
}

public class BaseNewbieGuideData
{
    public  List<BaseNewbieGuide> baseNewbieGuideData =new List<BaseNewbieGuide>();
}

public class BaseNewbieGuideInformation
{
    /// <summary>
    /// Step number of this entry within its guide.
    /// </summary>
    public int step; 
    public string shade; //箭头遮罩
    public string markName;//箭头名称
    public float scaleX;//缩放
    public float scaleY;
    public bool reversal;
    public string markText; //挡词
    public string ResponseType; //响应条件
    public string ResponsePath;
}

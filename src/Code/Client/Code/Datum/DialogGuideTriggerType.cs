/*
 * Four dialog guide triggers; Enter_Scene is zero, so a default value means it.
 */
namespace Client
{
    public enum DialogGuideTriggerType
    {
        Enter_Scene=0,              //进入主界面
        NewBieGuide_End=1,    //新手引导结束时触发
        Fighter_Begin=2,            //新手战斗开始触发
        Fighter_End=3,              //新手战斗结束触发
    }
}

namespace Client
{
    /// <summary>
    /// Values are explicit; a step that stores one as an int depends on these numbers staying
    /// fixed.
    /// </summary>
    public enum ResponseType
    {
        OnClickButton=0,    //点击事件
        OnSkillUsed=1,      //释放技能
        DragFormation=2,    //拖曳阵法搭配
        WaitForSeconds=3,   //等待X秒后跳过此步骤
        NewIntroduction=4,  //全新引导触发
        Occlusion=5,        //遮罩功能
        DragMinggeBool=6,   //装备碾压
    }
}

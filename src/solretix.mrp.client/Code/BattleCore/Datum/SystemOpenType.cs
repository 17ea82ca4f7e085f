namespace Client
{
    public enum SystemOpenType
    {
        /// <summary>
        /// Menu is 0 and is the default for an unset SystemOpenType.
        /// </summary>
        Menu=0,     //菜单列表开启,显示在主菜单界面的系统
        Building=1, //生活场景建筑物,显示在主界面上的系统
        CommonButton=2,//通用按钮,所有弹出的界面,按钮通用的系统
        Other=3,//其它
    }
}

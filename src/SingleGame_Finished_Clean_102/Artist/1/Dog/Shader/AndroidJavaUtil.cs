// Stand-in for the Android Java bridge (AndroidJavaUtil): there is no Android package here.
public static class AndroidJavaUtil
{
    public static string CurrentPkgName = string.Empty;
}

namespace GameLib.GameService
{
    /// <summary>
    /// State of a Client. The client produces NoStart, ConnectingServer, ConnectServerFailure, WaitLogin, LoginSucceed,
    /// LoginFailure, Normal and NormalExit; the other names are kept for the screens that test them.
    /// </summary>
    public enum ClientStatus
    {
        NoStart,
        ConnectingServer,
        ConnectServerFailure,
        WaitLogin,
        LoginSucceed,
        LoginFailure,
        Normal,
        NormalExit,
        Connecting,
        WaitServerConnect,
        WaitCreateInit,
        WaitNormal,
        NoNetwork,
        Offline,
        TimeoutExit,
        ForceExit_Relogin,
        NONE,
        HAS_RECEIVE,
        SEND_QUERY,
        CONNECT_CLOSED,
        NOT_CONNECT_SERVER,
        NOT_FIND_SERVER,
    }
}

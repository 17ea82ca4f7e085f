namespace GameLib.GameService
{
    /// <summary>
    /// Asked before a registered method is invoked: null or false skips it, anything else (the screen, true) lets it run.
    /// </summary>
    public delegate object SwitchAction();

    /// <summary>
    /// Fills the login message: a buffer whose first headLength bytes are left for the frame header.
    /// </summary>
    public delegate byte[] SendLoginInfoHandler(int headLength, out int bytesLength);
}

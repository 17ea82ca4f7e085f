/// <summary>
/// Callback given a UIItem and whether that item is now pressed.
/// </summary>
public delegate void PressDelegate(UIItem item, bool isPressed);

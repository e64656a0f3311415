/// <summary>
/// Callback type with no arguments and no result, used for dialog buttons.
/// </summary>
public delegate void VoidCallback();

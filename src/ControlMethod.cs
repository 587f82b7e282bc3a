/// <summary>
/// The saved "ControlMethod": 0 is touch (the screen zones, also called SWIPE), 1 is tilt.
/// </summary>
public enum ControlMethod { Touch = 0, SWIPE = 0, TILT = 1 };

/// <summary>
/// The saved "Sensitivity", from -2 to 2; OptionsManager shows the name.
/// </summary>
public enum Sensitivity { VLOW = -2, LOW = -1, MEDIUM = 0, HIGH = 1, VHIGH = 2 };

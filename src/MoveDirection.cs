/// <summary>
/// A direction read from tilt or swipes; None when no direction is clear.
/// </summary>
public enum MoveDirection { None, North, South, East, West };

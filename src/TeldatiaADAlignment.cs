/// <summary>
/// Where TeldatiaAdMob places a banner on the screen.
/// </summary>
public enum TeldatiaADAlignment {
    TopLeft,
    TopCenter,
    TopRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
    Centered,
}

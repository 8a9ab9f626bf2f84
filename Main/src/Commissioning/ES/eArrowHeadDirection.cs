namespace Main.Commissioning.ES
{
    /// <summary>The way an arrow head points, clockwise from up in steps of 45 degrees.</summary>
    public enum eArrowHeadDirection
    {
        Up,
        UpRight,
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft
    }
}

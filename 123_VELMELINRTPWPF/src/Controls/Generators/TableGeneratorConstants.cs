namespace VELMELIN.RTP.WPF.Controls.Generators
{
    /// <summary>
    /// Border widths used by TableGeneratorBorderChecker for the header cells.
    /// </summary>
    public static class TableGeneratorConstants
    {
        public const double BORDER_THICKNESS_NULL = 0;

        public const double BORDER_THICKNESS_ONE_HALF = 0.5;

        public const double BORDER_THICKNESS_UNITY = 1;
    }
}

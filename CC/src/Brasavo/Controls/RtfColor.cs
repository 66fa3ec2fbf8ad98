namespace Brasavo.Controls
{
    /// <summary>
    /// The most basic colors are stated as building blocks for the RTF.
    /// </summary>
    public enum RtfColor
    {
        /// <summary>
        /// Values count from 0 in declared order, Black 0 to White 15. Reordering the list changes
        /// the numbers.
        /// </summary>
        Black,
        Maroon,
        Green,
        Olive,
        Navy,
        Purple,
        Teal,
        Gray,
        Silver,
        Red,
        Lime,
        Yellow,
        Blue,
        Fuchsia,
        Aqua,
        White
    }
}

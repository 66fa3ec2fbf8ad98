/*
 * Declares the shared styling types for the CC.Controls controls: image stretch modes, alignment,
 * state, border and tooltip-icon enums, per-side padding and border structs, and the IGControl
 * contract. UT.DrawImage is the shown consumer, and it switches on StretchOption to pick a drawing
 * pattern. The rest are plain declarations with no behaviour of their own.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Resources;

namespace CC.Controls
{
    public class GHeadControl
    {
        public GHeadControl(){}

    }
    /// <summary>
    /// UT.DrawImage reads these values as follows. Null draws unscaled at the target's corner.
    /// Scaled stretches once to fill the target. Repeat tiles at natural size on both axes. HRepeat
    /// and VStretch tile across at full target height. VRepeat tiles downward at natural size.
    /// HStretch stretches to full width and repeats downward.
    /// </summary>
    public enum StretchOption
    {
        Null,
        Scaled,
        HStretch,
        VStretch,
        Repeat,
        HRepeat,
        VRepeat
    }

    public enum GAlignment
    {

        Top, //Default.
        Left,
        Right,
        Bottom

    }

    public enum State
    {
        Normal,
        Pressed,
        Actived,
        Selected

    }

    public enum GBorderStyle
    {
        Null,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        None,
        Flat,
        Line,
        Round
    }

    public enum GToolTipIcon
    {
        Null,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// Holds one int per side. As a struct, an unset instance has all four sides at zero.
    /// </summary>
    public struct PadingInfo
    {
        public int PadLeft;
        public int PadRight;
        public int PadTop;
        public int PadBottom;

    }

    public struct BorderInfo
    {
        public int BorderLeft;
        public int BorderRight;
        public int BorderTop;
        public int BorderBottom;

    }

    /// <summary>
    /// Requires three sets of nine images, named by grid position with no suffix, an A suffix and a
    /// P suffix, along with a stretch mode, border colour, border style and a round flag.
    /// </summary>
    public interface IGControl
    {
        Image ImageTopLeft {get;set;}
        Image ImageTopCenter {get;set;}
        Image ImageTopRight {get;set;}
        Image ImageMiddleLeft {get;set;}
        Image ImageMiddleCenter {get;set;}
        Image ImageMiddleRight {get;set;}
        Image ImageBottomLeft {get;set;}
        Image ImageBottomCenter {get;set;}
        Image ImageBottomRight {get;set;}
        
        Image ImageTopLeftA {get;set;}
        Image ImageTopCenterA {get;set;}
        Image ImageTopRightA {get;set;}
        Image ImageMiddleLeftA {get;set;}
        Image ImageMiddleCenterA {get;set;}
        Image ImageMiddleRightA {get;set;}
        Image ImageBottomLeftA {get;set;}
        Image ImageBottomCenterA {get;set;}
        Image ImageBottomRightA {get;set;}

        Image ImageTopLeftP { get; set; }
        Image ImageTopCenterP { get; set; }
        Image ImageTopRightP { get; set; }
        Image ImageMiddleLeftP { get; set; }
        Image ImageMiddleCenterP { get; set; }
        Image ImageMiddleRightP { get; set; }
        Image ImageBottomLeftP { get; set; }
        Image ImageBottomCenterP { get; set; }
        Image ImageBottomRightP { get; set; }

        StretchOption StretchOption {get;set;}
        Color BorderColor { get; set; }
        GBorderStyle GBorderStyle { get; set; }
      
        bool IsRound { get; set; }

    }

   

}

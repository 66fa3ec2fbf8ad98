/*
 * Provides static GDI+ helpers for the custom controls. Two helpers build clipped-corner outline
 * paths, and one turns a bitmap's non-transparent pixels into a Region. Other helpers turn an
 * image into an icon or a greyed copy, and DrawImage paints an image into a rectangle according to
 * a StretchOption. The light and dark helpers return their input. No state is shared between
 * calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CC.Utility.Exception;
namespace CC.Controls
{
    public class UT
    {
        /// <summary>
        /// Builds a closed polyline with a 4-pixel diagonal cut at each corner. For example, with
        /// rect (0,0,20,10) the top edge runs from (4,0) to (16,0), and the right edge runs from
        /// (20,4) to (20,6). Right and Bottom are X+Width and Y+Height, so the outline sits one
        /// pixel past the last column and row. Below 8 pixels in width or height, the corner points
        /// cross each other.
        /// </summary>
        public static GraphicsPath CreateLargeRoundGraphicsPath(Rectangle rect)
        {
            int xLeft = rect.Left;
            int yTop = rect.Top;
            int xRight = rect.Right;
            int yBottom = rect.Bottom;
            Point[] points =
            {
                new Point(xLeft, yTop + 4),
                new Point(xLeft + 1, yTop + 3),
                new Point(xLeft + 2, yTop + 2),
                new Point(xLeft + 3, yTop + 1),
                new Point(xLeft + 4, yTop),
                new Point(xRight - 4, yTop),
                new Point(xRight - 3, yTop+ 1),
                new Point(xRight- 2, yTop + 2),
                new Point(xRight - 1, yTop + 3),
                new Point(xRight, yTop + 4),
                new Point(xRight, yBottom - 4),
                new Point(xRight - 1, yBottom - 3),
                new Point(xRight - 2, yBottom - 2),
                new Point(xRight - 3, yBottom - 1),
                new Point(xRight - 4, yBottom ),
                new Point(xLeft + 4, yBottom),
                new Point(xLeft + 3, yBottom - 1),
                new Point(xLeft + 2, yBottom - 2),
                new Point(xLeft + 1, yBottom - 3),
                new Point(xLeft, yBottom - 4),
                new Point(xLeft, yTop + 4)
            };
            GraphicsPath path = new GraphicsPath();
            path.AddLines(points);
            return path;

        }

        /// <summary>
        /// Builds the same kind of outline as the large version, but cuts each corner by 2 pixels
        /// instead of 4.
        /// </summary>
        public static GraphicsPath CreateSmallRoundGraphicsPath(Rectangle rect)
        {
            int xLeft = rect.Left;
            int yTop = rect.Top;
            int xRight = rect.Right;
            int yBottom = rect.Bottom;
            Point[] points =
            {
                new Point(xLeft, yTop + 2),
                new Point(xLeft + 1, yTop + 1),
                new Point(xLeft + 2, yTop),
                new Point(xRight - 2, yTop),
                new Point(xRight - 1, yTop + 1),
                new Point(xRight, yTop + 2),
                new Point(xRight, yBottom - 2),
                new Point(xRight - 1, yBottom - 1),
                new Point(xRight - 2, yBottom ),
                new Point(xLeft + 2, yBottom),
                new Point(xLeft + 1, yBottom - 1),
                new Point(xLeft, yBottom - 2),
                new Point(xLeft, yTop + 2)
            };
            GraphicsPath path = new GraphicsPath();
            path.AddLines(points);
            return path;

        }

        /// <summary>
        ///  Create a region from bitamp
        /// </summary>
        public static Region BitmapToRegion(Bitmap bitmap, Color transparencyColor)
        {
            // The null check comes before any size is read, because Width and Height are needed
            // first.
            if (bitmap == null)
                throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");

            int height = bitmap.Height;
            int width = bitmap.Width;

            GraphicsPath path = new GraphicsPath();

            // Scans row by row and adds one 1-pixel-high rectangle for each run of non-transparent
            // pixels. For example, a row T O O T O gives (1,j,2,1) and (4,j,1,1).
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    if (bitmap.GetPixel(i, j).ToArgb() == transparencyColor.ToArgb())
                        continue;

                    int x0 = i;

                    // Extends the run until a transparent pixel or the row end. The outer loop's
                    // ++i then steps past that stopping pixel, which is transparent or out of
                    // range anyway.
                    while ((i < width) && (bitmap.GetPixel(i, j).ToArgb() != transparencyColor.ToArgb()))
                        ++i;

                    path.AddRectangle(new Rectangle(x0, j, i - x0, 1));
                }

            Region region = new Region(path);
            path.Dispose();
            return region;

        }

        /// <summary>
        /// Scales the image to a 24x24 thumbnail and builds an Icon from that bitmap's HICON.
        /// </summary>
        public static Icon ConvertImage2Icon(Image image)
        {
            Image thumb = image.GetThumbnailImage(24,24,null,IntPtr.Zero);
            Bitmap icon = thumb as Bitmap;
            return Icon.FromHandle(icon.GetHicon());
        }

        public static Image GetDisableImage(Image image)
        {
            // Draws a greyed rendering into a fresh bitmap of the source's size.
            Bitmap bmp = new Bitmap(image.Width,image.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                ControlPaint.DrawImageDisabled(g,image,0,0,Color.Transparent );
            }
            return bmp;
        }
        public static void DrawImage(Graphics g, Image img, Rectangle r, StretchOption opt)
        {
            try
            {
                if (img == null)
                    return;
                // Saves the graphics state and clips to r so that tiles spilling past the edge are
                // cut off. Restore then brings back the caller's clip.
                GraphicsState state = g.Save();
                g.SetClip(r);
                switch (opt)
                {
                    case StretchOption.HRepeat:
                        // Each step advances by one image width. For example, a width of 50 with a
                        // 20-pixel image draws at offsets 0, 20 and 40, and the last copy is
                        // clipped.
                        for (int x = r.X; x < r.Right; x += img.Width)
                            g.DrawImage(img, x, r.Y, img.Width, r.Height);
                        break;
                    case StretchOption.VRepeat:
                        for (int y = r.Top; y < r.Bottom; y += img.Height)
                            g.DrawImage(img, r.X, y, img.Width, img.Height);
                        break;
                    case StretchOption.HStretch:
                        for (int y = r.Y; y < r.Bottom; y += img.Height)
                            g.DrawImage(img, r.X, y, r.Width, img.Height);
                        break;
                    case StretchOption.VStretch:
                        for (int x = r.X; x < r.Right; x += img.Width)
                            g.DrawImage(img, x, r.Y, img.Width, r.Height);
                        break;
                    case StretchOption.Scaled:
                        g.DrawImage(img, r);
                        break;
                    case StretchOption.Null:
                        g.DrawImageUnscaled(img, r);
                        break;
                    // Tiles in a grid at natural size, filling each row left to right before
                    // moving down.
                    case StretchOption.Repeat:
                        for (int y = r.Y; y < r.Bottom; y += img.Height)
                            for (int x = r.X; x < r.Right; x += img.Width)
                                g.DrawImage(img, x, y, img.Width, img.Height); break;
                }
                g.Restore(state);
            }
            catch(System.Exception e) 
            { 
                // Any drawing exception is logged and swallowed, so callers never see it.
                Log.Record(e); 
            }
        }

        /// <summary>
        /// Returns the same instance unchanged, as GetDarkImage does below.
        /// </summary>
        public static Image GetLightImage(Image img)
        {
            return img;
        }

        public static Image GetDarkImage(Image img)
        {
            return img;
        }

       
    }
}

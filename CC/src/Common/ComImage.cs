/*
 * Image helpers that build new bitmaps or JPEG bytes and leave the image passed in unchanged.
 * HandleImages stretches a picture and AddImageSignPic stamps a badge on an avatar. ImageGdi and
 * CompressAsJPG both encode through Jpeg, and callers own the bitmaps returned.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace CC.Common
{
    public static class ComImage
    {
        /// <summary>
        /// A copy of the picture scaled to the size.
        /// </summary>
        public static Image HandleImages(Image image, Size size)
        {
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // The picture is stretched to fill, so its aspect is not kept: 100x50 drawn into
                // 40x40 comes out squashed.
                g.DrawImage(image, 0, 0, size.Width, size.Height);
            }
            return bitmap;
        }

        /// <summary>
        /// The avatar, same size, with the status badge in its bottom-right corner.
        /// </summary>
        public static Image AddImageSignPic(Image image, Image sign)
        {
            Bitmap bitmap = new Bitmap(image.Width, image.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(image, 0, 0, image.Width, image.Height);
                // Each side is capped at half the avatar on its own. On a 40x40 avatar, a 32x32
                // badge is drawn 20x20 at (20,20), and a 16x16 badge keeps its size at (24,24).
                int w = Math.Min(sign.Width, image.Width / 2);
                int h = Math.Min(sign.Height, image.Height / 2);
                g.DrawImage(sign, image.Width - w, image.Height - h, w, h);
            }
            return bitmap;
        }

        /// <summary>
        /// The picture as JPEG, at lower quality steps until it is under 200 KB (or at the lowest).
        /// </summary>
        public static byte[] ImageGdi(Bitmap bitmap)
        {
            byte[] bytes = null;
            // Qualities 90, 70, 50, 30 and then 10 are tried; if none fits in 204800 bytes, the
            // quality-10 bytes are returned.
            for (long quality = 90; quality > 0; quality -= 20)
            {
                bytes = Jpeg(bitmap, quality);
                if (bytes.Length <= 204800)
                    break;
            }
            return bytes;
        }

        public static void CompressAsJPG(Image image, string path, int quality)
        {
            // One pass at the given quality with no size limit; an existing file at path is
            // overwritten.
            File.WriteAllBytes(path, Jpeg(image, quality));
        }

        private static byte[] Jpeg(Image image, long quality)
        {
            ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, codec, parameters);
                return ms.ToArray();
            }
        }
    }
}

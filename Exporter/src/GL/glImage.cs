/*
 * Static helpers turn a texture file into a square JPEG whose side is the source width rounded up
 * to a power of two. ProcessImage loads the file, falling back to a text-encoded byte form when it
 * is not a readable image. It then resizes through ResizeImage and saves next to the given file
 * name with a .jpg extension. GetImageInfo reports the same rounding as a width difference without
 * writing anything.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace GL
{
    internal class glImage
    {
        /// <summary>
        /// Rounds up by spreading the highest set bit of x−1 into every lower bit: 300 becomes 299,
        /// then 511, and 512 is returned. Powers of two map to themselves, and 0 and negatives
        /// return 0. Inputs above 2^30 do not fit and wrap to a negative value.
        /// </summary>
        public static int pow2roundup(int x)
        {
            if (x < 0)
                return 0;
            --x;
            x |= x >> 1;
            x |= x >> 2;
            x |= x >> 4;
            x |= x >> 8;
            x |= x >> 16;
            return x + 1;
        }

        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes pixels as they are instead of blending them with the new
                // bitmap's transparent content.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new System.Drawing.Imaging.ImageAttributes())
                {
                    // Mirrored tiling supplies the pixels sampled past the image edge, so bicubic
                    // filtering does not blend a transparent border into the edges.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height,
                        GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }

        /// <summary>
        /// Always returns true when the file opens. delta is how many pixels the width grows when
        /// rounded, e.g. 300 gives 212; the height is read but plays no part in delta.
        /// </summary>
        public static bool GetImageInfo(string path, out int origW, out int origH, out int delta)
        {
            using (var image = new Bitmap(path))
            {
                origW = image.Width;
                origH = image.Height;

                int width = pow2roundup(origW);

                delta = width - origW;
            }
            return true;
        }

        public static bool ProcessImage(string path, string fileName, out string outFilename, out int srcWidth)
        {
            // Only the name part of fileName is kept and a .jpg extension added in the same
            // folder, e.g. tex\wood.png becomes tex\wood.jpg.
            fileName = Path.Combine(Path.GetDirectoryName(fileName),
                    Path.GetFileNameWithoutExtension(fileName) + ".jpg");

            outFilename = fileName;

                Image origImage = null;

            try
            {
                origImage = Image.FromFile(path);
            }
            catch (Exception e) when (e is ArgumentException || e is OutOfMemoryException)
            {
                // Fallback when the file is not an image (FromFile reports that as out of memory):
                // it is read as text of space-separated integers, each turned into one character
                // and then into the byte of that value.
                using (StreamReader file = File.OpenText(path))
                {
                    int intValue;
                    StringBuilder strContent = new StringBuilder();
                    var strWords = file.ReadLine().Split(' ');

                    do
                    {
                        foreach (string strWord in strWords)
                        {
                            if (Int32.TryParse(strWord, out intValue))
                            {
                                strContent.Append(char.ConvertFromUtf32(intValue));
                            }
                        }

                        strWords = file.EndOfStream ? null : file.ReadLine().Split(' ');
                    } while (strWords != null);

                    // Latin-1 maps each character 0–255 to the byte of the same value, which keeps
                    // the decoded values intact as bytes.
                    origImage = Image.FromStream(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(strContent.ToString())));
                }
            }

            int width = origImage.Width;

            srcWidth = width;

            // The output is square: both sides take the rounded width and the source height is
            // ignored, so a 300×100 image is stretched to 512×512.
            int dstWidth = glImage.pow2roundup(width);

            int dstHeight = dstWidth;

            using (var dstImage = glImage.ResizeImage(origImage, dstWidth, dstHeight))
            {
                dstImage.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            origImage.Dispose();


            // Returns true on every path that completes; load or save failures surface as
            // exceptions instead.
            return true;
        }
    }
}

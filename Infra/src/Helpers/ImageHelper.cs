/*
 * Bitmap utilities for cropping to the full image or to its left or right half, saving that
 * result, masking with a black-and-white image and mirroring. Each method that returns a bitmap
 * returns a new one that the caller must dispose. MaskImage always disposes the bitmap passed in,
 * and SaveImageToPath disposes it only after a successful save.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Infra.Helpers
{
    public class ImageHelper
    {
        public static Bitmap CropImage(Bitmap image, CaptureOptions option)
        {
            Bitmap bitmap = null;
            Rectangle source;
            if (option == CaptureOptions.NoCrop)
            {
                bitmap = new Bitmap(image.Width, image.Height);
                source = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

            }
            else
            {
                // Integer division drops a column from odd widths. With width 801 each half is 400
                // wide and the right half starts at x 400, so column 800 is never drawn. Any
                // option other than NoCrop or CropLeft picks the right half.
                bitmap = new Bitmap(image.Width / 2, image.Height);
                if (option == CaptureOptions.CropLeft)
                    source = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                else
                    source = new Rectangle(bitmap.Width, 0, bitmap.Width, bitmap.Height);
            }
            Rectangle dest = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Source and destination have the same size, so pixels are copied one to one with
                // no scaling.
                g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
            }
            return bitmap;
        }

        public static bool SaveImageToPath(Bitmap image, String path, ImageFormat format, CaptureOptions option)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);

                String fileDir = Path.GetDirectoryName(path);
                if (!Directory.Exists(fileDir))
                    Directory.CreateDirectory(fileDir);


                Bitmap bitmap = null;
                Rectangle source;
                if (option == CaptureOptions.NoCrop)
                {
                    bitmap = new Bitmap(image.Width, image.Height);
                    source = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

                }
                else
                {
                    bitmap = new Bitmap(image.Width / 2, image.Height);
                    if (option == CaptureOptions.CropLeft)
                        source = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    else
                        source = new Rectangle(bitmap.Width, 0, bitmap.Width, bitmap.Height);
                }
                Rectangle dest = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {

                    g.DrawImage(image, dest, source, GraphicsUnit.Pixel);
                    if (File.Exists(path))
                        File.Delete(path);
                    bitmap.Save(path, format);
                }
                // These disposals run only after a successful save. If anything throws first, the
                // method returns false and the caller still owns image.
                bitmap.Dispose();
                image.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Mask original image with the mask image, provided as black and white image
        /// the black color points out the area that should be masked
        /// </summary>
        /// <param name="original"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static Bitmap MaskImage(Bitmap original, Bitmap mask)
        {
            Bitmap maskOriginal = new Bitmap(original);
            // The loops cover the original's size and read the mask at the same coordinates, so a
            // mask smaller than the original makes GetPixel throw.
            for (int x = 0; x < original.Width; x++)
            {
                for (int y = 0; y < original.Height; y++)
                {
                    Color maskColor = mask.GetPixel(x, y);
                    // Only pure black masks a pixel, and alpha is ignored: a mask pixel of (1,0,0)
                    // leaves the original pixel as it was.
                    if (maskColor.R == 0 && maskColor.G == 0 && maskColor.B == 0)
                    {
                        maskOriginal.SetPixel(x, y, Color.Black);
                    }
                }
            }
            // The caller's original is disposed here and must not be used afterwards; the mask is
            // left alone.
            original.Dispose();
            return maskOriginal;
        }

        /// <summary>
        /// Mirror the image horizontal
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Bitmap FlipImageHorizontal(Bitmap original)
        {
            // Works on a copy and leaves original undisposed, unlike MaskImage.
            Bitmap bitmap = new Bitmap(original);
            bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
            return bitmap;
        }
    }
}

/*
 * Loads an image file into a Bitmap, optionally downsampled toward a requested size and turned
 * upright according to its EXIF orientation tag. Decoding happens first, sampled by a power of two
 * when both requested dimensions are positive, then rotation. A rotated copy replaces the decoded
 * bitmap, which is then recycled. Java exceptions are traced and give a null result, and a file
 * that fails to decode also gives null.
 */
using Android.Graphics;
using Android.Media;
using BririDex.Shared.Core.Diagnostics;

namespace Shared.Core.BririDex.Shared.Core.Utilities
{
    public class BitmapUtilities
    {

        public static Bitmap LoadAndRotateBitmap(string filePath)
        {
            // Zero dimensions turn off sampling, so the image decodes at full size and is only
            // rotated.
            return LoadAndRotateAndResampleBitmap(filePath, 0, 0);
        }

        //------------------------------------------------------------------------------

        public static Bitmap LoadAndRotateAndResampleBitmap(string filePath, int requiredWidth, int requiredHeight)
        {
            Bitmap oReturn = null;

            try
            {
                Bitmap oSampledBitmap = DecodeSampledBitmapFromFile(filePath, requiredWidth, requiredHeight);
                oReturn = ExifRotateBitmap(filePath, oSampledBitmap);
                // The decoded bitmap is recycled only when rotation produced a separate bitmap.
                // When no rotation was needed, the same object is returned and must stay alive.
                if (oReturn != oSampledBitmap)
                {
                    oSampledBitmap?.Recycle();
                }
            }
            catch (Java.Lang.Exception oE)
            {
                Logger.Trace($"[BitmapUtilities:LoadAndRotateAndResampleBitmap] EXCEPTION E={oE}");
            }

            Logger.Trace($"[BitmapUtilities:LoadAndRotateAndResampleBitmap] bitmap.ByteCount={oReturn?.ByteCount}");

            return oReturn;
        }

        //------------------------------------------------------------------------------

        private static Bitmap ExifRotateBitmap(string filePath, Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            // Any orientation value other than the three plain rotations, including a missing tag
            // or a mirrored orientation, maps to zero and leaves the bitmap as decoded.
            int iExifRotation = ExifToDegrees(new ExifInterface(filePath).GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal));
            if (iExifRotation == 0)
            {
                return bitmap;
            }

            using (var matrix = new Matrix())
            {
                matrix.PreRotate(iExifRotation);
                // Filtering smooths the rotated pixels. The source bitmap is left alive here; the
                // caller recycles it.
                return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            }
        }

        //------------------------------------------------------------------------------

        private static int ExifToDegrees(int exifOrientation)
        {
            switch ((Android.Media.Orientation)exifOrientation)
            {
                case Android.Media.Orientation.Rotate90:
                    return 90;
                case Android.Media.Orientation.Rotate180:
                    return 180;
                case Android.Media.Orientation.Rotate270:
                    return 270;
                default:
                    return 0;
            }
        }

        //------------------------------------------------------------------------------

        private static Bitmap DecodeSampledBitmapFromFile(string filePath, int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            // If either requested dimension is zero or negative, the options stay at their
            // defaults and the file decodes at full resolution.
            if (reqWidth>0 && reqHeight>0)
            {
                options.InJustDecodeBounds = true;
                // With bounds-only decoding no pixels are allocated; the call only fills OutWidth
                // and OutHeight for the sample-size calculation.
                BitmapFactory.DecodeFile(filePath, options);

                // Calculate inSampleSize
                options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

                // Decode bitmap with inSampleSize set
                options.InJustDecodeBounds = false;
            }
            return BitmapFactory.DecodeFile(filePath, options);
        }

        //------------------------------------------------------------------------------

        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // An image already within both limits keeps a sample size of 1.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) >= reqHeight 
                    && (halfWidth / inSampleSize) >= reqWidth)
                {
                    // Example: a 4000x3000 image with a 1000x750 request starts from halves of
                    // 2000x1500. Sizes 1 and 2 still meet both limits, so the value doubles to 4.
                    // There 500 falls below 1000 and the loop stops, giving 4 and a 1000x750
                    // decode.
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }


    }
}

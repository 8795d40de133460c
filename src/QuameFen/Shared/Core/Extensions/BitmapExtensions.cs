/*
 * Turns an Android Bitmap into JPEG bytes and turns bytes into a Base64 string, so the two calls
 * chain as bitmap.CompressToJpg().EncodeToBase64(). Neither method throws. A null input, or an
 * exception that is caught and logged, gives null, and each method traces the length of what it
 * produced.
 */
using System;
using System.IO;
using System.Linq;
using Android.Graphics;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Extensions
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// quality goes straight to Bitmap.Compress, which takes 0 to 100; the default of 100 asks
        /// for the least compression.
        /// </summary>
        public static byte[] CompressToJpg(this Bitmap bitmap, int quality = 100)
        {
            byte[] result = null;
            
            try
            {
                if (bitmap != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, ms);
                        result = ms.ToArray();
                    }
                }
            } 
            catch (Exception E)
            {
                Logger.Trace(string.Format("[BitmapExtensions:CompressToJpg] EXCEPTION E={0}", E));
            }

            // result?.Length stays null when nothing was produced, so the log line is still
            // written instead of throwing.
            Logger.Trace(string.Format("[BitmapExtensions:CompressToJpg] result.Length={0:N0}", result?.Length));
            return result;
        }

        public static string EncodeToBase64(this byte[] bytes)
        {
            string result = null;

            try
            {
                if (bytes != null)
                {
                    result = Convert.ToBase64String(bytes);
                }
            }
            catch (Exception E)
            {
                Logger.Trace(string.Format("[BitmapExtensions:EncodeToBase64] EXCEPTION E={0}", E));
            }

            Logger.Trace(string.Format("[BitmapExtensions:EncodeToBase64] result.Length={0:N0}", result?.Length));
            return result;
        }
    }
}

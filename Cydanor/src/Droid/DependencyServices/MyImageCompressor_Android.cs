/*
 * Converts encoded image bytes into a 300×300 WebP image and returns it as a Base64 string.
 */
using Android.Graphics;
using Cydanor.Droid.DependencyServices;
using System;
using System.IO;

namespace Cydanor.Droid.DependencyServices
{
    public class MyImageCompressor_Android : MyImageCompressor
    {
        public string ImageCompressor(byte[] bitmapBytes)
        {
            var originalBitmap = BitmapFactory.DecodeByteArray(bitmapBytes, 0, bitmapBytes.Length);
            // Scaling to a fixed square ignores aspect ratio, so a 600×300 image is stretched to
            // 300×300; false turns off bilinear filtering.
            var resizedBitmap = Bitmap.CreateScaledBitmap(originalBitmap, 300, 300, false);

            var stream = new MemoryStream();
            // With quality set to 100, the size reduction comes from the downscale, not from
            // compression.
            resizedBitmap.Compress(Bitmap.CompressFormat.Webp, 100, stream);
            var resizedBitmapBytes = stream.ToArray();
            var resizedBitmapBase64 = System.Convert.ToBase64String(resizedBitmapBytes);

            return resizedBitmapBase64;
        }

    }
}

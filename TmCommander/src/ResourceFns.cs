/*
 * Creates three bitmaps on first request and caches them in static fields. Every caller gets the
 * same Bitmap instance, so disposing one would break later callers.
 */
using System.Drawing;

namespace TmCommander
{
    public static class ResourceFns
    {
        private static Bitmap msNullImage;
        private static Bitmap msRowCursorImage;
        private static Bitmap msBlockedImage;

        public static Bitmap GetNullImage()
        {
            if (msNullImage == null)
            {
                // A single fully transparent pixel.
                var bitmap = new Bitmap(1, 1);
                bitmap.SetPixel(0, 0, Color.Transparent);
                msNullImage = bitmap;
            }
            return msNullImage;
        }

        public static Bitmap GetRowCursorImage()
        {
            if (msRowCursorImage == null)
            {
                var bitmap = Properties.Resources.RowCursor;
                // Magenta pixels of the resource image become transparent, and the result is
                // cached for every later call.
                bitmap.MakeTransparent(Color.Magenta);
                msRowCursorImage = bitmap;
            }
            return msRowCursorImage;
        }

        public static Bitmap GetBlockedImage()
        {
            if (msBlockedImage == null)
            {
                var bitmap = Properties.Resources.block16;
                bitmap.MakeTransparent(Color.Magenta);
                msBlockedImage = bitmap;
            }
            return msBlockedImage;
        }
    }
}

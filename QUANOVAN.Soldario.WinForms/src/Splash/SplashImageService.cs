/*
 * Cycles through twelve splash frames loaded lazily from embedded bitmap resources, returning the
 * same frame until 100 ms have passed since the last switch. Loaded frames are cached and released
 * together by Dispose.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace QUANOVAN.Soldario.WinForms.Splash {
    internal class SplashImageService : IDisposable {
        private const int IMAGE_COUNT = 12;
        private const int IMAGE_DELAY = 100;


        private int _imageIndex = -1;
        private Image[] _images = new Image[IMAGE_COUNT];
        private Image _currentImage;
        private DateTime _lastSwitchTime;

        public Image GetNextImage() {
            // With no current frame, the delay check is skipped, so the first call always
            // advances.
            if (_currentImage != null)
                if (DateTime.Now.Subtract(_lastSwitchTime).TotalMilliseconds < IMAGE_DELAY)
                    return _currentImage;

            _lastSwitchTime = DateTime.Now;
            // The index starts at -1, so the first frame is 0, and after 11 it wraps back to 0.
            _imageIndex = (_imageIndex + 1) % IMAGE_COUNT;
            _currentImage = this.GetImage(_imageIndex);
            return _currentImage;
        }
        private Image GetImage(int index) {
            Image img = _images[index];
            if (img != null) return img;

            // Resource names are one-based and two-digit, so index 0 loads "Images.z01.bmp" and
            // index 11 loads "Images.z12.bmp".
            string imgIndexStr = (index + 1).ToString("00");
            Assembly asm = Assembly.GetExecutingAssembly();
            Stream stream = asm.GetManifestResourceStream(this.GetType(), "Images.z" + imgIndexStr + ".bmp");
            img = Image.FromStream(stream);
            stream.Close();
            stream.Dispose();

            // Copying into a new Bitmap lets the image read from the stream be disposed, and white
            // pixels are then made transparent.
            Bitmap bmp = new Bitmap(img);
            img.Dispose();
            bmp.MakeTransparent(Color.White);
            _images[index] = bmp;
            return bmp;
        }

        public void Dispose() {
            if (_images != null) {
                foreach (Image img in _images) {
                    if (img != null) img.Dispose();
                }
                // Nulling the array makes a second Dispose call do nothing.
                _images = null;
            }
        }
    }
}

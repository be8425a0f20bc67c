using System;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace QUANOVAN.Soldario.WinForms.Splash {
    internal class SplashImageService : IDisposable {
        private const int IMAGE_COUNT = 12;
        private const int IMAGE_DELAY = 100;


        /// <summary>
        /// Starts at -1 so the first frame shown is index 0.
        /// </summary>
        private int _imageIndex = -1;
        private Image[] _images = new Image[IMAGE_COUNT];
        private Image _mem_image;
        private DateTime _mem_dt;

        public Image GetNextImage() {
            // Within 100 ms of the last switch the same frame is returned again. The first call
            // always loads a frame.
            if (_mem_image != null)
                if (DateTime.Now.Subtract(_mem_dt).TotalMilliseconds < IMAGE_DELAY)
                    return _mem_image;

            _mem_dt = DateTime.Now;
            _imageIndex = (_imageIndex + 1) % IMAGE_COUNT;
            _mem_image = this.GetImage(_imageIndex);
            return _mem_image;
        }
        private Image GetImage(int index) {
            Image img = _images[index];
            if (img != null) return img;

            // Resource names are one-based and two digits, so index 0 loads "Images.z01.bmp" and
            // index 11 loads "Images.z12.bmp".
            string imgIndexStr = (index + 1).ToString("00");
            Assembly asm = Assembly.GetExecutingAssembly();
            Stream stream = asm.GetManifestResourceStream(this.GetType(), "Images.z" + imgIndexStr + ".bmp");
            img = Image.FromStream(stream);
            stream.Close();
            stream.Dispose();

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
                _images = null;
            }
        }
    }
}

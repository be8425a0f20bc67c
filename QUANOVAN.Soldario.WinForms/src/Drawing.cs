using System.Drawing;
using System;

namespace QUANOVAN.Soldario.WinForms
{
    /// <summary>
    /// Дополнительные функции визуализации
    /// </summary>
    public static class DrawingFns
    {
        /// <summary>
        /// Сделать цвет темнее
        /// </summary>
        public static Color DarkenColor(Color colorIn, int percent)
        {
            // Percent outside 0..100 would push channels outside 0..255, which Color.FromArgb
            // rejects.
            if (percent < 0 || percent > 100)
                throw new ArgumentOutOfRangeException("percent");

            int a = colorIn.A;
            // Each channel drops by its own share: R=200 at 25 percent gives 200 - 50 = 150; alpha
            // is kept.
            int r = colorIn.R - (int)(colorIn.R / 100.0f * percent);
            int g = colorIn.G - (int)(colorIn.G / 100.0f * percent);
            int b = colorIn.B - (int)(colorIn.B / 100.0f * percent);

            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Cделать цвет светлее
        /// </summary>
        public static Color LightenColor(Color colorIn, int percent)
        {
            if (percent < 0 || percent > 100)
                throw new ArgumentOutOfRangeException("percent");

            int a = colorIn.A;
            // Each channel moves toward 255 by the given share of the gap: R=55 at 50 percent
            // gives 55 + 100 = 155.
            int r = colorIn.R + (int)((255 - colorIn.R) / 100.0f * percent);
            int g = colorIn.G + (int)((255 - colorIn.G) / 100.0f * percent);
            int b = colorIn.B + (int)((255 - colorIn.B) / 100.0f * percent);

            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Разобрать цвет
        /// </summary>
        public static Color ToColor(string colorName, Color defaultColor)
        {
            Color color = defaultColor;
            if (!String.IsNullOrEmpty(colorName))
            {
                color = Color.FromName(colorName);
                // An unknown name yields a color whose ARGB is 0, so it falls back to the default;
                // the named color Transparent has a nonzero ARGB and is accepted.
                if (color.ToArgb().Equals(0))
                    color = defaultColor;
            }

            return color;
        }

        /// <summary>
        /// Повернуть рисунок на определённый угол
        /// </summary>
        /// <param name="img">Рисунок</param>
        /// <param name="rotationAngle">Угол поворота</param>
        public static Image RotateImage(Image img, float rotationAngle)
        {
            // The output keeps the source size, so corners that rotate outside the bounds are
            // clipped and uncovered areas stay transparent.
            Bitmap bmp = new Bitmap(img.Width, img.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Translate, rotate, translate back rotates around the image centre rather than
                // the top-left corner.
                g.TranslateTransform(bmp.Width / 2f, bmp.Height / 2f);
                g.RotateTransform(rotationAngle);
                g.TranslateTransform(-bmp.Width / 2f, -bmp.Height / 2f);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(img, new Point(0, 0));
            }

            return bmp;
        }
    }

    /// <summary>
    /// Состояния кнопки
    /// </summary>
    /// <remarks>
    /// Normal - normal button
    /// Hot - mouse over button
    /// Pressed - clicking button/pressed button
    /// Disabled - disabled button
    /// Focused - button has keyboard focus
    /// </remarks>
    public enum CustomButtonState { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4, Focused = 5 }
}

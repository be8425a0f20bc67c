/*
 * Applies one shared look to DataGridView controls. The two Style methods copy fixed colors, a
 * font and header settings onto a grid, drawing on the static properties below. Each style or font
 * property builds a new object on every read, so no two grids share one instance. A helper
 * measures header text width in pixels using the grid's header font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUANOVAN.Soldario.WinForms {
  public static class GridFns {
    public static void StyleGridToAlternatingRows(DataGridView pGridView) {
      // A null grid is ignored rather than raising an exception.
      if (pGridView == null) return;

      pGridView.AlternatingRowsDefaultCellStyle = AltRowsDefaultCellStyle;
    }

    public static void StyleGridToStandard(DataGridView pGridView) {
      if (pGridView == null) return;

      pGridView.AllowUserToOrderColumns = true;
      pGridView.BackgroundColor = BackgroundColor;
      pGridView.AlternatingRowsDefaultCellStyle = AltRowsDefaultCellStyle;
      // Without this, the visual-style theme paints the headers and the header back color set
      // below has no visible effect.
      pGridView.EnableHeadersVisualStyles = false;
      pGridView.BorderStyle = BorderStyle.None;
      pGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
      pGridView.ColumnHeadersDefaultCellStyle = ColumnHeadersDefaultCellStyle;
    }

    /// <summary>
    /// Headers are top-centered and wrap long captions onto several lines instead of clipping them.
    /// </summary>
    public static DataGridViewCellStyle ColumnHeadersDefaultCellStyle {
      get {
        return new DataGridViewCellStyle {
          Alignment = DataGridViewContentAlignment.TopCenter,
          BackColor = HeaderBackColor,
          ForeColor = HeaderForeColor,
          SelectionBackColor = HeaderSelectionBackColor,
          SelectionForeColor = HeaderSelectionForeColor,
          Font = StandardFont,
          WrapMode = DataGridViewTriState.True
        };
      }
    }

    private static DataGridViewCellStyle AltRowsDefaultCellStyle {
      get {
        return new DataGridViewCellStyle {
          BackColor = AltBackColor,
          ForeColor = AltForeColor
        };
      }
    }

    public static Color BackgroundColor {
      get { return Color.White; }
    }
    public static Color BackColor {
      get { return Color.White; }
    }
    public static Color ForeColor {
      get { return SystemColors.WindowText; }
    }
    public static Color AltBackColor {
      get { return Color.Beige; }
    }
    public static Color AltForeColor {
      get { return SystemColors.WindowText; }
    }
    public static Color SelectionBackColor {
      get { return SystemColors.Highlight; }
    }
    public static Color SelectionForeColor {
      get { return SystemColors.HighlightText; }
    }
    public static Color HeaderBackColor {
      get { return SystemColors.InactiveCaptionText; }
    }
    public static Color HeaderForeColor {
      get { return SystemColors.WindowText; }
    }
    public static Color HeaderSelectionBackColor {
      get { return SystemColors.Highlight; }
    }
    public static Color HeaderSelectionForeColor {
      get { return SystemColors.HighlightText; }
    }
    /// <summary>
    /// A new Font is created on each read, and Font is disposable, so the caller owns the returned
    /// instance.
    /// </summary>
    public static Font StandardFont {
      get { return new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))); }
    }
    /// <summary>
    /// pGridView must not be null. The width comes from the grid's current header font, so measure
    /// after styling. Convert.ToInt32 rounds to the nearest integer, with halves going to even:
    /// 52.5 becomes 52.
    /// </summary>
    public static int MeasureColumnHeaderTextLength(DataGridView pGridView, string pText) {
      int lOut;

      using (var lGraphics = pGridView.CreateGraphics())
        lOut = Convert.ToInt32(lGraphics.MeasureString(pText, pGridView.ColumnHeadersDefaultCellStyle.Font).Width);

      return lOut;
    }
  }
}

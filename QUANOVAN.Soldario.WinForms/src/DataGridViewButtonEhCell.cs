using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QUANOVAN.Soldario.WinForms {
  // Cell based on DataGridViewButtonCell with added Enabled property.
  public class DataGridViewButtonEhCell : DataGridViewButtonCell {
    private bool enabledValue;

    /// <summary>
    /// A fresh cell is enabled and gets a ButtonFace back colour, so a cell that is later disabled
    /// is filled in ButtonFace.
    /// </summary>
    public DataGridViewButtonEhCell() {
      Style.BackColor = SystemColors.ButtonFace;
      enabledValue = true;
    }

    public bool Enabled {
      get { return enabledValue; }
      set { enabledValue = value; }
    }

    /// <summary>
    /// The base Clone makes an object of the derived type but leaves out added fields, so Enabled
    /// must be copied here or a cloned template or cell would come back enabled.
    /// </summary>
    public override object Clone() {
      var lDataGridViewButtonEhCell = (DataGridViewButtonEhCell)base.Clone();
      lDataGridViewButtonEhCell.Enabled = Enabled;

      return lDataGridViewButtonEhCell;
    }

    protected override void Paint(Graphics graphics, 
        Rectangle clipBounds, Rectangle cellBounds, int rowIndex, 
        DataGridViewElementStates elementState, 
        Object value, Object formattedValue, 
        string errorText, DataGridViewCellStyle cellStyle, 
        DataGridViewAdvancedBorderStyle advancedBorderStyle, 
        DataGridViewPaintParts paintParts) {
      // Paint in appearance of disabled button when Enabled == false
      if (!enabledValue) {
        // First paint the borders and background of the button cell.
        if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background) {
          // The brush holds a GDI handle, so it is disposed right after the fill.
          var cellBackground = new SolidBrush(cellStyle.BackColor);

          graphics.FillRectangle(cellBackground, cellBounds);
          cellBackground.Dispose();
        }
        if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
          PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

        // Calculate the area in which to draw the button.
        Rectangle buttonArea = cellBounds;
        // BorderWidths gives left and top in X and Y and the right and bottom widths in Width and
        // Height, so the button stays inside the borders.
        Rectangle buttonAdjustment = BorderWidths(advancedBorderStyle);
        buttonArea.X += buttonAdjustment.X;
        buttonArea.Y += buttonAdjustment.Y;
        buttonArea.Height -= buttonAdjustment.Y + buttonAdjustment.Height;
        buttonArea.Width -= buttonAdjustment.X + buttonAdjustment.Width;

        // Draw the disabled button.
        ButtonRenderer.DrawButton(graphics, buttonArea, PushButtonState.Disabled);

        // Draw the disabled button text.
        if (formattedValue is string)
          TextRenderer.DrawText(graphics, (string)formattedValue,
            DataGridView.Font, buttonArea, SystemColors.GrayText);
      }
      else
        // The button cell is enabled, so let the base class
        // handle the painting.
        base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState,
            value, formattedValue, errorText, cellStyle,
            advancedBorderStyle, paintParts);
    }
  }
}

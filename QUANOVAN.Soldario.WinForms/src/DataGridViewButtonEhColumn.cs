using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QUANOVAN.Soldario.WinForms {
  // Column based on DataGridViewButtonColumn
  //   with CellTemplate changed to DataGridViewButtonEhCell.
  public class DataGridViewButtonEhColumn : DataGridViewButtonColumn {
    /// <summary>
    /// Every new row copies this template, so each button cell in the column gets the Enabled flag,
    /// starting as true.
    /// </summary>
    public DataGridViewButtonEhColumn() {
      this.CellTemplate = new DataGridViewButtonEhCell();
    }
  }
}

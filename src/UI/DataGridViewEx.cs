using System.Data;
using System.Windows.Forms;

namespace WordToCHM.UI
{
    /// <summary>
    /// A DataGridView bound to a DataTable that cancels a new row (from CurrencyManager.AddNew)
    /// still not in the table when the current cell moves to another row. Mono's grid commits
    /// the current row on that move, which throws for a row without its primary key.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            DataRowView row = CurrentRow == null ? null : CurrentRow.DataBoundItem as DataRowView;
            if (row != null && row.IsNew && rowIndex != CurrentRow.Index && EndEdit() && row.IsNew)
                row.CancelEdit();
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }
    }
}

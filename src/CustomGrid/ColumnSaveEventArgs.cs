/*
 * Event data that carries the grid column records passed in for a save.
 */
using System;
using System.Collections.Generic;

namespace CustomGrid {
    public class ColumnSaveEventArgs : EventArgs {

		public ColumnSaveEventArgs(IEnumerable<CustomGridColumnDO> columnList) {
			ColumnList = columnList;
        }

		/// <summary>
		/// Has a public setter, so a handler can replace the list.
		/// </summary>
		public IEnumerable<CustomGridColumnDO> ColumnList { get; set; }
	}
}

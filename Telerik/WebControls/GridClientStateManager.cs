/*
 * Applies the grid state posted back by the client to the owning grid and its nested table views.
 * ProcessPostData receives one storage key per call. MergeClientStateValue collects that key's
 * records from the form field named by the grid's ClientID plus "PostDataValue", and a switch
 * passes the result to one handler. Handlers parse ';'-separated records of ','-separated fields,
 * and most locate their target with a recursive search that starts at the master table view and
 * descends through data items' nested views. The "NextPage" and "PrevPage" keys page the grid
 * without needing posted records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using System.Web.UI.Design;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;

namespace Telerik.WebControls
{
    /// <summary>
    /// Keeps only the owning grid. Each call parses its input afresh, so nothing carries over
    /// between keys.
    /// </summary>
    internal class GridClientStateManager
    {
        /// <summary>
        /// Grid whose settings, events and table views the handlers change.
        /// </summary>
        private RadGrid grid;

        internal GridClientStateManager(RadGrid owner)
        {
            grid = owner;
        }

        /// <summary>
        /// Both switches see the same key. The first maps it to a handler when records were posted
        /// under it, and the second handles paging from the key alone. Unknown keys fall through
        /// both switches with no effect.
        /// </summary>
        internal void ProcessPostData(string storageLine, NameValueCollection postCollection)
        {
            // For storageLine "ResizedRows" and a posted field
            // "ResizedRows,gv1,4,30px;ScrollBarWidth,17px;", postedStoredValue becomes
            // "gv1,4,30px;".
            string postedStoredValue = MergeClientStateValue(storageLine, postCollection[grid.ClientID + "PostDataValue"]);

            // An empty result means no record exists for this key. Handlers are therefore reached
            // only with a non-empty string ending in ';', which they strip or replace before
            // parsing.
            if (postedStoredValue != "")
            {
                switch (storageLine)
                {
                    case "ResizedGrid":
                        {
                            ApplyGridWidth(postedStoredValue);
                            break;
                        }

                    case "ResizedGridHeight":
                        {
                            ApplyGridHeight(postedStoredValue);
                            break;
                        }

                    case "ResizedScrollArea":
                        {
                            ApplyScrollAreaWidth(postedStoredValue);
                            break;
                        }

                    case "ScrollBarWidth":
                        {
                            ApplyScrollBarWidth(postedStoredValue);
                            break;
                        }

                    case "ResizedColumns":
                        {
                            ResizeColumns(postedStoredValue);
                            break;
                        }

                    case "HidedColumns":
                        {
                            HideColumns(postedStoredValue);
                            break;
                        }

                    case "ShowedColumns":
                        {
                            ShowColumns(postedStoredValue);
                            break;
                        }

                    case "HidedRows":
                        {
                            HideRows(postedStoredValue);
                            break;
                        }

                    case "ShowedRows":
                        {
                            ShowRows(postedStoredValue);
                            break;
                        }

                    case "ExpandedRows":
                        {
                            ExpandRows(postedStoredValue);
                            break;
                        }

                    case "CollapsedRows":
                        {
                            CollapseRows(postedStoredValue);
                            break;
                        }

                    case "ExpandedGroupRows":
                        {
                            this.ExpandGroupRows(postedStoredValue);
                            break;
                        }

                    case "CollapsedGroupRows":
                        {
                            this.CollapseGroupRows(postedStoredValue);
                            break;
                        }

                    case "ResizedRows":
                        {
                            ResizeRows(postedStoredValue);
                            break;
                        }

                    case "ResizedControl":
                        {
                            // ResizedControl records take effect only while the master view's
                            // AllowControlResize is true.
                            if (this.grid.MasterTableView.AllowControlResize)
                            {
                                ResizeControl(postedStoredValue);
                            }
                            break;
                        }

                    case "ScrolledControl":
                        {

                            RestoreScrollPosition(postedStoredValue);
                            break;
                        }

                    case "AJAXScrolledControl":
                        {
                            HandleAjaxScroll(postedStoredValue);

                            break;
                        }

                    case "ReorderedColumns":
                        {
                            ReorderColumns(postedStoredValue);
                            break;
                        }

                    case "GroupByColumn":
                        {
                            GroupByColumn(postedStoredValue);
                            break;
                        }

                    case "UnGroupByExpression":
                        {
                            UnGroupByExpression(postedStoredValue);
                            break;
                        }

                    case "ReorderGroupByExpression":
                        {
                            ReorderGroupByExpression(postedStoredValue);
                            break;
                        }
                    case "SelectedRows":
                        {
                            SelectRows(postedStoredValue);
                            break;
                        }

                    case "ExportToExcel":
                        {
                            ExportToExcel(postedStoredValue);
                            break;
                        }
                    case "ExportToWord":
                        {
                            ExportToWord(postedStoredValue);
                            break;
                        }

                    case "EditRow":
                        {
                            EditRow(postedStoredValue);
                            break;
                        }

                    case "ActiveRow":
                        {
                            // The merged string is stored as is, trailing ';' included, without
                            // parsing.
                            this.grid.ClientSettings.ActiveRowData = postedStoredValue;
                            break;
                        }
                }
            }

            // Paging runs independently of the first switch and of any posted records.
            if (storageLine != null && storageLine != "")
            {
                switch (storageLine)
                {
                    case "NextPage":
                        {
                            // Advances only while a later page exists. With PageCount 3, index 1
                            // moves to 2 and rebinds, while index 2 stays put and no rebind
                            // happens.
                            if (this.grid.CurrentPageIndex < this.grid.PageCount - 1)
                            {
                                this.grid.CurrentPageIndex++;
                                this.grid.Rebind();
                            }
                            break;
                        }

                    case "PrevPage":
                        {
                            // Goes back only from index 1 or higher, so page 0 is the lower bound.
                            if (this.grid.CurrentPageIndex > 0)
                            {
                                this.grid.CurrentPageIndex--;
                                this.grid.Rebind();
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Each record is "tableViewClientId,fileName", and the second field is handed to the
        /// matching view's ExportToWord unchanged; further fields are ignored. Records are
        /// processed in posted order, each starting a new search from the master view.
        /// </summary>
        protected void ExportToWord(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] items = value.Split(new char[] { ';' });
            for (int i = 0; i < items.Length; i++)
            {
                string[] propertyParams = items[i].Split(new char[] { ',' });
                string tableViewClientId = propertyParams[0];
                string fileName = propertyParams[1];
                GridTableView gridTableView = this.grid.MasterTableView;
                ExportTableViewToWord(gridTableView, tableViewClientId, fileName);
            }
        }

        /// <summary>
        /// On an exact ClientID match the view exports and the method returns, so views below a
        /// match are never visited. Otherwise every nested table view of each data item with child
        /// items is searched. Sibling branches are still searched after a match elsewhere.
        /// </summary>
        private void ExportTableViewToWord(GridTableView owner, string ownerClientId, string fileName)
        {
            if (owner.ClientID == ownerClientId)
            {
                owner.ExportToWord(fileName);
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        ExportTableViewToWord(childTable, ownerClientId, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Excel counterpart of the Word export, with the same "tableViewClientId,fileName" record
        /// format and search.
        /// </summary>
        protected void ExportToExcel(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] items = value.Split(new char[] { ';' });
            for (int i = 0; i < items.Length; i++)
            {
                string[] propertyParams = items[i].Split(new char[] { ',' });
                string tableViewClientId = propertyParams[0];
                string fileName = propertyParams[1];
                GridTableView gridTableView = this.grid.MasterTableView;
                ExportTableViewToExcel(gridTableView, tableViewClientId, fileName);
            }
        }

        /// <summary>
        /// Same search rules as the Word walker: return on match, descend only through data items
        /// with child items.
        /// </summary>
        private void ExportTableViewToExcel(GridTableView owner, string ownerClientId, string fileName)
        {
            if (owner.ClientID == ownerClientId)
            {
                owner.ExportToExcel(fileName);
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        ExportTableViewToExcel(childTable, ownerClientId, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Records are "tableViewClientId,rowIndex"; int.Parse throws if the index field is not an
        /// integer.
        /// </summary>
        protected void EditRow(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] items = value.Split(new char[] { ';' });
            for (int i = 0; i < items.Length; i++)
            {
                string[] propertyParams = items[i].Split(new char[] { ',' });
                string tableViewClientId = propertyParams[0];
                int rowIndex = int.Parse(propertyParams[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                EditRow(gridTableView, tableViewClientId, rowIndex);
            }
        }

        /// <summary>
        /// Records list a view id followed by any number of row indexes. For example,
        /// "gv1,1,5;gv2,0;" selects rows 1 and 5 of gv1 and row 0 of gv2, with the last ';' removed
        /// before splitting.
        /// </summary>
        protected void SelectRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] items = value.Split(new char[] { ';' });
            // The whole selection is cleared before any row is marked, so rows absent from the
            // posted records end up unselected.
            this.grid.SelectedIndexes.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                string[] propertyParams = items[i].Split(new char[] { ',' });
                string tableViewClientId = propertyParams[0];
                GridTableView gridTableView = this.grid.MasterTableView;
                for (int j = 1; j < propertyParams.Length; j++)
                {
                    // Blank fields, such as the one after a trailing comma, are skipped rather
                    // than parsed.
                    if (propertyParams[j] != "")
                    {
                        int rowIndex = int.Parse(propertyParams[j]);
                        SelectRow(gridTableView, tableViewClientId, rowIndex);
                    }
                }
            }
            // Split yields at least one element, so this raises SelectedIndexChanged once per
            // call, after all posted rows are marked.
            if (items.Length > 0)
            {
                this.grid.RaiseSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Marks the row at rowIndex of the matching view's extracted table as selected, provided
        /// it exists and is a data item; other row types are left alone.
        /// </summary>
        private void SelectRow(GridTableView owner, string ownerClientId, int rowIndex)
        {
            if (owner.ClientID == ownerClientId)
            {
                GridTable table = owner.ExtractTable();
                if (table.Rows.Count > rowIndex)
                {
                    TableRow row = owner.ExtractTable().Rows[rowIndex];
                    if (row is GridDataItem)
                    {
                        ((GridDataItem)row).Selected = true;
                    }
                }
                return;
            }
            else
            {
                // Walks the items with an explicit enumerator and disposes it in finally when it
                // is disposable. This is the same cleanup a foreach performs, so an exception
                // thrown during the recursive search still releases it.
                IEnumerator enumerator = owner.Items.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        GridItem item = (GridItem)enumerator.Current;
                        if (item.HasChildItems && (item is GridDataItem))
                        {
                            GridTableView[] childTables = ((GridDataItem)item).ChildItem.NestedTableViews;
                            for (int i = 0; i < childTables.Length; i++)
                            {
                                GridTableView childTable = childTables[i];
                                SelectRow(childTable, ownerClientId, rowIndex);
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Sets Edit on the indexed row of the matching view and rebinds that view immediately. An
        /// index beyond the table's rows changes nothing and skips the rebind.
        /// </summary>
        private void EditRow(GridTableView owner, string ownerClientId, int rowIndex)
        {
            if (owner.ClientID == ownerClientId)
            {
                GridTable table = owner.ExtractTable();
                if (table.Rows.Count > rowIndex)
                {
                    ((GridItem)table.Rows[rowIndex]).Edit = true;
                    owner.Rebind();
                }
            }
            else
            {
                IEnumerator enumerator = owner.Items.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        GridItem item = (GridItem)enumerator.Current;
                        if (item.HasChildItems && (item is GridDataItem))
                        {
                            GridTableView[] childTables = ((GridDataItem)item).ChildItem.NestedTableViews;
                            int i = 0;
                            while (i < childTables.Length)
                            {
                                GridTableView childTable = childTables[i];
                                EditRow(childTable, ownerClientId, rowIndex);
                                i++;
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        protected void SetNestedRowState(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] items = value.Split(new char[] { ';' });
            for (int i = 0; i < items.Length; i++)
            {
                string[] propertyParams = items[i].Split(new char[] { ',' });
                string tableViewClientId = propertyParams[0];
                int rowIndex = int.Parse(propertyParams[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                SetNestedRowState(gridTableView, tableViewClientId, rowIndex);
            }
        }

        private void SetNestedRowState(GridTableView owner, string ownerClientId, int rowIndex)
        {
            if (owner.ClientID == ownerClientId)
            {
                owner.ExtractTable();
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        SetNestedRowState(childTable, ownerClientId, rowIndex);
                    }
                }
            }
        }


        /// <summary>
        /// Records are "tableViewClientId,rowIndex,height"; e.g. "gv1,4,30px" gives row 4 of gv1 a
        /// 30-pixel height.
        /// </summary>
        protected void ResizeRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] items = value.Split(new char[] { ';' });
            for (int i = 0; i < items.Length; i++)
            {
                string[] propertyParams = items[i].Split(new char[] { ',' });
                string tableViewClientID = propertyParams[0];
                int rowIndex = int.Parse(propertyParams[1]);
                Unit unitHeight = Unit.Parse(propertyParams[2]);
                GridTableView gridTableView = this.grid.MasterTableView;
                ApplySerializedResizeHeight(gridTableView, tableViewClientID, unitHeight, rowIndex);
            }
        }

        /// <summary>
        /// The index counts every row of the extracted table regardless of row type, and an index
        /// at or past Rows.Count is ignored. The method returns after a match without searching
        /// below it.
        /// </summary>
        private void ApplySerializedResizeHeight(GridTableView owner, string ownerClientId, Unit newHeight, int rowIndex)
        {
            if (owner.ClientID == ownerClientId)
            {
                GridTable table = owner.ExtractTable();
                if (table.Rows.Count > rowIndex)
                {
                    table.Rows[rowIndex].Height = newHeight;
                }
                return;
            }
            else
            {
                IEnumerator enumerator = owner.Items.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        GridItem dataItem = (GridItem)enumerator.Current;
                        if (dataItem.HasChildItems && (dataItem is GridDataItem))
                        {
                            GridTableView[] childTables = ((GridDataItem)dataItem).ChildItem.NestedTableViews;
                            for (int i = 0; i < childTables.Length; i++)
                            {
                                GridTableView childTable = childTables[i];
                                ApplySerializedResizeHeight(childTable, ownerClientId, newHeight, rowIndex);
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads one record "scrollLeft,scrollTop,ajaxScrollTop,pageIndex" after the trailing ';'
        /// is removed; the value is split on ',' only.
        /// </summary>
        protected void HandleAjaxScroll(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] coordinatesXY = value.Split(new char[] { ',' });
            string scrollLeft = coordinatesXY[0];
            string scrollTop = coordinatesXY[1];
            string ajaxScrollTop = coordinatesXY[2];
            int pageIndex = int.Parse(coordinatesXY[3]);
            // The three scroll values are stored as strings and are set before the page command is
            // raised.
            this.grid.ClientSettings.Scrolling.ScrollTop = scrollTop;
            this.grid.ClientSettings.Scrolling.ScrollLeft = scrollLeft;
            this.grid.ClientSettings.Scrolling.AJAXScrollTop = ajaxScrollTop;
            // The first pager item of the master view raises a "Page" command whose argument is
            // pageIndex plus one, so a posted 0 becomes "1". At least one pager item must exist
            // for the [0] index to succeed.
            this.grid.MasterTableView.GetItems(new GridItemType[] { GridItemType.Pager })[0].FireCommandEvent("Page", (pageIndex + 1).ToString());
        }

        /// <summary>
        /// Takes effect only for pixel values. "410px;" loses "px;", and Unit.Parse("410") yields
        /// 410 pixels; other units leave the scroll width untouched.
        /// </summary>
        protected void ApplyScrollAreaWidth(string value)
        {
            if (value.IndexOf("px") != -1)
            {
                this.grid.ClientSettings.Scrolling.ScrollWidth = Unit.Parse(value.Replace("px;", ""));
            }
        }

        /// <summary>
        /// A percentage width already set on the grid is kept. Only otherwise does the posted
        /// width, stripped of ';', replace it.
        /// </summary>
        protected void ApplyGridWidth(string value)
        {
            if (this.grid.Width.ToString().IndexOf("%") == -1)
            {
                this.grid.Width = Unit.Parse(value.Replace(";", ""));
            }
        }


        /// <summary>
        /// Mirrors the width rule for height: "300px;" becomes 300 pixels unless the grid height is
        /// a percentage.
        /// </summary>
        protected void ApplyGridHeight(string value)
        {
            if (this.grid.Height.ToString().IndexOf("%") == -1)
            {
                this.grid.Height = Unit.Parse(value.Replace(";", ""));
            }
        }

        /// <summary>
        /// No unit check here; the value minus ';' must parse as a Unit, or Unit.Parse throws.
        /// </summary>
        protected void ApplyScrollBarWidth(string value)
        {
            this.grid.ClientSettings.Scrolling.ScrollBarWidth = Unit.Parse(value.Replace(";", ""));
        }

        /// <summary>
        /// Records are "controlId,width" with an optional third field for the scroll width, which
        /// is read only for header records.
        /// </summary>
        protected void ResizeControl(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string controlId = words[0];
                Unit scrollAreaWidth = Unit.Parse(words[1]);

                // A header control is recognized by substring: any id containing the master view's
                // ClientID followed by "_Header" counts, e.g. "gv1_Header_x" for master "gv1".
                if (controlId.IndexOf(this.grid.MasterTableView.ClientID + "_Header") != -1)
                {
                    this.grid.MasterTableView.Width = scrollAreaWidth;
                    // The scroll width follows the header only when the grid width is not a
                    // percentage. In that case a record without a third field throws when indexed.
                    if (this.grid.Width.ToString().IndexOf("%") == -1)
                    {
                        this.grid.ClientSettings.Scrolling.ScrollWidth = Unit.Parse(words[2]);
                    }
                }
                else
                {
                    // Without scrolling the grid itself takes the posted width; with scrolling
                    // only the master view does. This branch runs for every non-header record,
                    // including ones naming a nested view.
                    if (!this.grid.ClientSettings.Scrolling.AllowScroll)
                    {
                        this.grid.Width = scrollAreaWidth;
                    }
                    this.grid.MasterTableView.Width = scrollAreaWidth;
                }

                GridTableView gridTableView = this.grid.MasterTableView;
                // The hierarchy search then applies the same width to any view whose ClientID
                // equals controlId exactly.
                this.SetGridWidths(gridTableView, controlId, scrollAreaWidth);
            }
        }

        /// <summary>
        /// On a match the view's width is set, plus its owner grid's width when scrolling is off.
        /// The method then returns without visiting views below the match.
        /// </summary>
        private void SetGridWidths(GridTableView owner, string ownerClientId, Unit width)
        {
            if (owner.ClientID == ownerClientId)
            {
                if (!this.grid.ClientSettings.Scrolling.AllowScroll)
                {
                    owner.OwnerGrid.Width = width;
                }
                owner.Width = width;
                return;
            }

            IEnumerator enumerator = owner.Items.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    GridItem dataItem = (GridItem)enumerator.Current;
                    if (dataItem.HasChildItems && (dataItem is GridDataItem))
                    {
                        GridTableView[] childTables = ((GridDataItem)dataItem).ChildItem.NestedTableViews;
                        for (int i = 0; i < childTables.Length; i++)
                        {
                            GridTableView childTable = childTables[i];

                            this.SetGridWidths(childTable, ownerClientId, width);
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Records are "viewClientId,columnIndex,width"; e.g. "gv1,0,80px" sets column 0 of gv1 to
        /// 80 pixels.
        /// </summary>
        protected void ResizeColumns(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string columnClientId = words[0];
                int columnIndex = int.Parse(words[1]);
                Unit width = Unit.Parse(words[2]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.SetColumnWidth(gridTableView, columnClientId, width, columnIndex);
            }
        }


        /// <summary>
        /// Writes the width to the header style of the indexed column in two arrays: the view's
        /// RenderColumns and its RenderTableView's RenderColumns. Each is bounded by its own
        /// length, so an index valid in only one array updates only that one.
        /// </summary>
        private void SetColumnWidth(GridTableView owner, string ownerClientId, Unit width, int columnIndex)
        {
            if (owner.ClientID == ownerClientId)
            {
                if (owner.RenderColumns.Length > columnIndex)
                {
                    owner.RenderColumns[columnIndex].HeaderStyle.Width = width;
                }
                if (owner.RenderTableView.RenderColumns.Length > columnIndex)
                {
                    owner.RenderTableView.RenderColumns[columnIndex].HeaderStyle.Width = width;
                }
                return;
            }
            else
            {
                IEnumerator enumerator = owner.Items.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        GridItem dataItem = (GridItem)enumerator.Current;
                        if (dataItem.HasChildItems && (dataItem is GridDataItem))
                        {
                            GridTableView[] childTables = ((GridDataItem)dataItem).ChildItem.NestedTableViews;
                            for (int i = 0; i < childTables.Length; i++)
                            {
                                GridTableView childTable = childTables[i];
                                this.SetColumnWidth(childTable, ownerClientId, width, columnIndex);
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Records are "tableViewClientId,columnIndex"; showing and hiding share ApplyDisplayColumn
        /// and differ only in the flag.
        /// </summary>
        protected void ShowColumns(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int columnIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyDisplayColumn(gridTableView, tableViewClientId, columnIndex, true);
            }
        }

        protected void HideColumns(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int columnIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyDisplayColumn(gridTableView, tableViewClientId, columnIndex, false);
            }
        }

        /// <summary>
        /// Display is set on the column from the matching view's RenderTableView.RenderColumns; an
        /// index outside that array is ignored.
        /// </summary>
        private void ApplyDisplayColumn(GridTableView owner, string ownerClientId, int columnIndex, bool display)
        {
            if (owner.ClientID == ownerClientId)
            {
                if (owner.RenderTableView.RenderColumns.Length > columnIndex)
                {
                    owner.RenderTableView.RenderColumns[columnIndex].Display = display;
                }
                return;
            }
            else
            {

                IEnumerator enumerator = owner.Items.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        GridItem dataItem = (GridItem)enumerator.Current;
                        if (dataItem.HasChildItems && (dataItem is GridDataItem))
                        {
                            GridTableView[] childTables = ((GridDataItem)dataItem).ChildItem.NestedTableViews;
                            for (int i = 0; i < childTables.Length; i++)
                            {
                                GridTableView childTable = childTables[i];
                                this.ApplyDisplayColumn(childTable, ownerClientId, columnIndex, display);
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }

        }

        /// <summary>
        /// Records are "tableViewClientId,rowIndex", where the index counts rows of the extracted
        /// table.
        /// </summary>
        protected void ShowRows(string value)
        {

            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {

                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int index = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyDisplayRow(gridTableView, tableViewClientId, index, true);


            }
        }

        protected void HideRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int index = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyDisplayRow(gridTableView, tableViewClientId, index, false);
            }
        }

        /// <summary>
        /// Changes Display only when the indexed row is a data item, so other row types at that
        /// index are unaffected.
        /// </summary>
        private void ApplyDisplayRow(GridTableView owner, string ownerClientId, int rowIndex, bool display)
        {
            if (owner.ClientID == ownerClientId)
            {
                GridTable table = owner.ExtractTable();
                if (table.Rows.Count > rowIndex)
                {
                    TableRow row = table.Rows[rowIndex];
                    if (row is GridDataItem)
                    {
                        ((GridDataItem)row).Display = display;
                    }
                }
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        this.ApplyDisplayRow(childTable, ownerClientId, rowIndex, display);
                    }
                }
            }
        }

        /// <summary>
        /// Collapse and expand parse identical records and call ApplyExpandRow with false and true
        /// respectively.
        /// </summary>
        protected void CollapseRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int rowIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyExpandRow(gridTableView, tableViewClientId, rowIndex, false);
            }
        }

        protected void ExpandRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int rowIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyExpandRow(gridTableView, tableViewClientId, rowIndex, true);
            }
        }

        /// <summary>
        /// Expanded is set only on an in-range data item row, and the search stops descending at
        /// the view whose ClientID matches.
        /// </summary>
        private void ApplyExpandRow(GridTableView owner, string ownerClientId, int rowIndex, bool expanded)
        {
            if (owner.ClientID == ownerClientId)
            {
                GridTable table = owner.ExtractTable();
                if (table.Rows.Count > rowIndex)
                {
                    TableRow row = table.Rows[rowIndex];
                    if (row is GridDataItem)
                    {
                        ((GridDataItem)row).Expanded = expanded;
                    }
                }
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        this.ApplyExpandRow(childTable, ownerClientId, rowIndex, expanded);
                    }
                }
            }
        }

        /// <summary>
        /// Same record format as row expansion, but aimed at group header rows.
        /// </summary>
        protected void CollapseGroupRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int rowIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyExpandGroupRow(gridTableView, tableViewClientId, rowIndex, false);
            }
        }

        protected void ExpandGroupRows(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int rowIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyExpandGroupRow(gridTableView, tableViewClientId, rowIndex, true);
            }
        }

        /// <summary>
        /// Only a group header item at the index changes; a data row at that position is ignored.
        /// </summary>
        private void ApplyExpandGroupRow(GridTableView owner, string ownerClientId, int rowIndex, bool expanded)
        {
            if (owner.ClientID == ownerClientId)
            {
                GridTable table = owner.ExtractTable();
                if (table.Rows.Count > rowIndex)
                {
                    TableRow row = table.Rows[rowIndex];
                    if (row is GridGroupHeaderItem)
                    {
                        ((GridGroupHeaderItem)row).Expanded = expanded;
                    }
                }
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        this.ApplyExpandGroupRow(childTable, ownerClientId, rowIndex, expanded);
                    }
                }
            }
        }

        /// <summary>
        /// Records are "id,scrollTop,scrollLeft", and the first field is not read. Every record
        /// writes the same grid-wide settings, so the last record's values remain.
        /// </summary>
        protected void RestoreScrollPosition(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string vScrollTop = words[1];
                string hScrollLeft = words[2];


                this.grid.ClientSettings.Scrolling.ScrollTop = vScrollTop;
                this.grid.ClientSettings.Scrolling.ScrollLeft = hScrollLeft;


            }
        }

        /// <summary>
        /// Records are "tableViewClientId,firstColumnName,secondColumnName"; each pair is swapped
        /// on the matching view in posted order.
        /// </summary>
        internal void ReorderColumns(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                string firstColumnName = words[1];
                string secondColumnName = words[2];
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplySwapColumns(gridTableView, tableViewClientId, firstColumnName, secondColumnName);
            }
        }

        /// <summary>
        /// Passes both names to SwapColumns on the matching view, without searching below it.
        /// </summary>
        private void ApplySwapColumns(GridTableView owner, string ownerClientId, string firstColumnName, string secondColumnName)
        {
            if (owner.ClientID == ownerClientId)
            {
                owner.SwapColumns(firstColumnName, secondColumnName);
                return;
            }
            foreach (GridItem item in owner.Items)
            {
                if (item.HasChildItems && (item is GridDataItem))
                {
                    foreach (GridTableView childTable in ((GridDataItem)item).ChildItem.NestedTableViews)
                    {
                        this.ApplySwapColumns(childTable, ownerClientId, firstColumnName, secondColumnName);
                    }
                }
            }
        }

        /// <summary>
        /// Groups the matching view by the render column at columnIndex if that column exists and
        /// is groupable; other indexes are skipped without error.
        /// </summary>
        private void ApplyGroupByColumnIndex(GridTableView owner, string ownerClientId, int columnIndex)
        {
            if (owner.ClientID == ownerClientId)
            {
                if (owner.RenderColumns.Length > columnIndex && owner.RenderColumns[columnIndex].Groupable)
                {
                    GridGroupByExpression groupByExpression = new GridGroupByExpression(owner.RenderColumns[columnIndex]);
                    GridGroupsChangingEventArgs eArgs = new GridGroupsChangingEventArgs(owner, groupByExpression, GridGroupsChangingAction.Group);
                    // GroupsChanging handlers may cancel the change or supply a different
                    // expression, so the expression is re-read from the event arguments.
                    this.grid.OnGroupsChanging(eArgs);
                    if (!eArgs.Canceled)
                    {
                        groupByExpression = eArgs.Expression;
                        // The rebind reason is PostBackEvent, with DetailTableBinding added for a
                        // detail table. It is set before the expression is added and the view
                        // rebinds internally.
                        GridRebindReason rebindReason = GridRebindReason.PostBackEvent;
                        if (owner.IsDetailTable)
                        {
                            rebindReason |= GridRebindReason.DetailTableBinding;
                        }
                        owner.SetRebindReason(rebindReason);
                        owner.GroupByExpressions.Add(groupByExpression);
                        owner.InternalRebind();
                    }
                }
                return;
            }
            IEnumerator enumerator = owner.Items.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    GridItem dataItem = (GridItem)enumerator.Current;
                    if (dataItem.HasChildItems && (dataItem is GridDataItem))
                    {
                        GridTableView[] childTables = ((GridDataItem)dataItem).ChildItem.NestedTableViews;
                        for (int i = 0; i < childTables.Length; i++)
                        {
                            GridTableView childTable = childTables[i];
                            this.ApplyGroupByColumnIndex(childTable, ownerClientId, columnIndex);
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Records are "tableViewClientId,columnIndex", and each starts its own search from the
        /// master view.
        /// </summary>
        protected void GroupByColumn(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                string tableViewClientId = words[0];
                int columnIndex = int.Parse(words[1]);
                GridTableView gridTableView = this.grid.MasterTableView;
                this.ApplyGroupByColumnIndex(gridTableView, tableViewClientId, columnIndex);
            }
        }

        /// <summary>
        /// Only the first field of each record is used, and it goes directly to the group panel's
        /// Ungroup without a hierarchy search.
        /// </summary>
        protected void UnGroupByExpression(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });

                this.grid.GroupPanel.Ungroup(words[0]);
            }
        }

        /// <summary>
        /// Each record's first two fields go to GroupPanel.Swap in posted order, so later swaps act
        /// on the result of earlier ones.
        /// </summary>
        protected void ReorderGroupByExpression(string value)
        {
            value = value.Remove(value.Length - 1, 1);
            string[] gridWords = value.Split(new char[] { ';' });
            for (int i = 0; i < gridWords.Length; i++)
            {
                string[] words = gridWords[i].Split(new char[] { ',' });
                this.grid.GroupPanel.Swap(words[0], words[1]);
            }
        }


        /// <summary>
        /// Filters the posted client state down to the records of one key. postedValue is a run of
        /// ';'-terminated records whose first field is the key, and matches are appended with the
        /// key dropped, keeping their ';'. Null or empty posted data, or an empty currentValue,
        /// gives "".
        /// </summary>
        internal string MergeClientStateValue(string currentValue, string postedValue)
        {
            string updatedValue = "";
            if (postedValue != "" && postedValue != null && currentValue != "")
            {
                // Removing the final ';' before splitting keeps an empty last record out of the
                // loop.
                string[] storageLines = postedValue.Remove(postedValue.Length - 1, 1).Split(new char[] { ';' });
                for (int i = 0; i < storageLines.Length; i++)
                {
                    string[] words = storageLines[i].Split(new char[] { ',' });
                    if (words[0] == currentValue)
                    {
                        // Blanking the key leaves a leading comma after the join:
                        // ["ResizedRows","gv1","4","30px"] joins to ",gv1,4,30px".
                        words[0] = "";
                        updatedValue = updatedValue + string.Join(",", words) + ";";
                        // Removes that comma when it belongs to the first appended record.
                        if (updatedValue.IndexOf(",") == 0)
                        {
                            updatedValue = updatedValue.Remove(0, 1);
                        }
                        // Later records append as ";,": "gv1,4,30px;,gv1,6,20px;" becomes
                        // "gv1,4,30px;gv1,6,20px;". Because this runs after each append, only one
                        // such pair ever needs removing.
                        if (updatedValue.LastIndexOf(";,") != -1)
                        {
                            updatedValue = updatedValue.Remove(updatedValue.LastIndexOf(";,") + 1, 1);
                        }
                    }
                }
            }
            // A key with no posted records returns "", which ProcessPostData treats as nothing to
            // apply.
            return updatedValue;
        }

    }
}

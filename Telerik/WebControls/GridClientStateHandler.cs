/*
 * Turns the client state that a grid posts back into server-side changes on its owning grid and
 * table views. ProcessPostData is called with one key at a time. MergeClientValues pulls that
 * key's records out of the form field named by the grid's ClientID plus "PostDataValue", and a
 * switch hands the resulting ';'-terminated record list to a matching handler. Most handlers split
 * records on ';' and fields on ','. They then walk the table view hierarchy depth-first from the
 * master view to the view whose ClientID the record names. The paging keys act on the key alone,
 * without posted records.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Telerik.WebControls
{
    /// <summary>
    /// Keeps only a reference to the owning grid. All parsing and state changes happen per call, so
    /// nothing is carried between keys.
    /// </summary>
    internal class GridClientStateHandler
	{
		RadGrid _owner;

		internal GridClientStateHandler(RadGrid owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Both switches run for the same key. The first applies any records posted under args, and
		/// the second pages the grid when args is "NextPage" or "PrevPage". A key with no matching
		/// records, or one not listed, changes nothing in the first switch.
		/// </summary>
		internal void ProcessPostData(string args, NameValueCollection formData)
		{
			// Example: args "HidedColumns" with a posted field
			// "HidedColumns,gv1,2;ResizedGrid,600px;HidedColumns,gv1,4;" merges to "gv1,2;gv1,4;".
			// These are the records for this key with the key removed, each still ';'-terminated.
			string callbackValue = MergeClientValues(args, formData[_owner.ClientID + "PostDataValue"]);
			// An empty merge result means nothing was posted for this key. Handlers therefore only
			// see a non-empty value ending in ';', which is why most of them strip the last
			// character before splitting.
			if (callbackValue != "")
			{
				switch (args)
				{
                    case "ResizedGrid":
                        ApplyGridWidth(callbackValue);
                        break;
                    case "ResizedGridHeight":
                        ApplyGridHeight(callbackValue);
                        break;
                    case "ResizedScrollArea":
                        ApplyScrollAreaWidth(callbackValue);
                        break;
                    case "ScrollBarWidth":
                        ApplyScrollBarWidth(callbackValue);
                        break;
                    case "ResizedColumns":
                        ResizeColumns(callbackValue);
                        break;
                    case "HidedColumns":
                        HideColumns(callbackValue);
                        break;
                    case "ShowedColumns":
                        ShowColumns(callbackValue);
                        break;
                    case "HidedRows":
                        HideRows(callbackValue);
                        break;
                    case "ShowedRows":
                        ShowRows(callbackValue);
                        break;
                    case "ExpandedRows":
                        ExpandRows(callbackValue);
                        break;
                    case "CollapsedRows":
                        CollapseRows(callbackValue);
                        break;
                    case "ExpandedGroupRows":
                        ExpandGroupRows(callbackValue);
                        break;
                    case "CollapsedGroupRows":
                        CollapseGroupRows(callbackValue);
                        break;
                    case "ResizedRows":
                        ResizeRows(callbackValue);
                        break;
                    case "ResizedControl":
                        // Control resizes are applied only while the master view allows them;
                        // otherwise the posted widths are ignored.
                        if (this._owner.MasterTableView.AllowControlResize)
                        {
                            ApplyControlResize(callbackValue);
                        }
                        break;
                    case "ScrolledControl":
                        ApplyScrollPosition(callbackValue);
                        break;
                    case "AJAXScrolledControl":
                        HandleAjaxScroll(callbackValue);
                        break;
                    case "ReorderedColumns":
                        ReorderColumns(callbackValue);
                        break;
                    case "GroupByColumn":
                        GroupByColumn(callbackValue);
                        break;
                    case "UnGroupByExpression":
                        UngroupByExpression(callbackValue);
                        break;
                    case "ReorderGroupByExpression":
                        ReorderGroupByExpression(callbackValue);
                        break;
                    case "SelectedRows":
                        SelectRows(callbackValue);
                        break;
                    case "ExportToExcel":
                        HandleExportToExcel(callbackValue);
                        break;
                    case "ExportToWord":
                        HandleExportToWord(callbackValue);
                        break;
                    case "EditRow":
                        EditRow(callbackValue);
                        break;
                    case "ActiveRow":
                        // Stored verbatim as the merged string, trailing ';' included; nothing
                        // here parses it.
                        _owner.ClientSettings.ActiveRowData = callbackValue;
                        break;
                }
			}
			// Paging depends only on the key, not on whether any records were posted for it.
			if (args != null && args != "")
			{
				switch (args)
				{
					case "NextPage":
						// Moves forward only when a later page exists. With PageCount 5 the index
						// can rise from 3 to 4 but then stays at 4, and the grid is rebound only
						// when the index changed.
						if (_owner.CurrentPageIndex < _owner.PageCount - 1)
						{
							_owner.CurrentPageIndex++;
							_owner.Rebind();
						}
						break;
					case "PrevPage":
						// Likewise stops at the first page, index 0.
						if (_owner.CurrentPageIndex > 0)
						{
							_owner.CurrentPageIndex--;
							_owner.Rebind();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Each record is "viewClientId,argument", and the argument goes unchanged to the matching
		/// view's ExportToWord. Fields after the second are ignored, and a record with fewer than
		/// two fields throws when indexed.
		/// </summary>
		protected void HandleExportToWord(string ids)
		{
			ids = ids.Remove(ids.Length - 1, 1);
			string[] eventSources = ids.Split(';');
			foreach (string eventSource in eventSources)
			{
				string[] sourceInfo = eventSource.Split(',');
				string clientId = sourceInfo[0];
				string exportArgument = sourceInfo[1];

				GridTableView tableView = _owner.MasterTableView;
				ExportTableViewToWord(tableView, clientId, exportArgument);
			}
		}

		/// <summary>
		/// Depth-first search from tableView. On an exact ClientID match it exports that view and
		/// does not look below it. Otherwise it descends only through data items that have child
		/// items, into each of their nested table views.
		/// </summary>
		private void ExportTableViewToWord(GridTableView tableView, string clientId, string exportArgument)
		{
			if (tableView.ClientID == clientId)
			{
				tableView.ExportToWord(exportArgument);
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems)
					{
						if (item is GridDataItem)
						{
							foreach (GridTableView nestedView in (item as GridDataItem).ChildItem.NestedTableViews)
							{

								ExportTableViewToWord(nestedView, clientId, exportArgument);
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Same record format and hierarchy search as the Word export, ending in ExportToExcel on
        /// the matching view.
        /// </summary>
        protected void HandleExportToExcel(string ids)
        {
            ids = ids.Remove(ids.Length - 1, 1);

            string[] eventSources = ids.Split(';');
            foreach (string eventSource in eventSources)
            {
                string[] sourceInfo = eventSource.Split(',');
                string clientId = sourceInfo[0];
                string exportArgument = sourceInfo[1];

                GridTableView tableView = _owner.MasterTableView;
                ExportTableViewToExcel(tableView, clientId, exportArgument);
            }
        }


        private void ExportTableViewToExcel(GridTableView tableView, string clientId, string exportArgument)
        {
            if (tableView.ClientID == clientId)
            {
                tableView.ExportToExcel(exportArgument);
            }
            else
            {
                foreach (GridItem item in tableView.Items)
                {
                    if (item.HasChildItems)
                    {
                        if (item is GridDataItem)
                        {
                            foreach (GridTableView nestedView in (item as GridDataItem).ChildItem.NestedTableViews)
                            {

                                ExportTableViewToExcel(nestedView, clientId, exportArgument);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Each record's first field is passed straight to the group panel's Ungroup. The table
		/// view hierarchy is not searched, and any further fields are ignored.
		/// </summary>
		protected void UngroupByExpression(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);
			string[] groups = callbackValue.Split(';');
			for (int i = 0; i < groups.Length; i++)
			{
				string[] info = groups[i].Split(',');
				string clientId = info[0];

				_owner.GroupPanel.Ungroup(clientId);
			}
		}

		/// <summary>
		/// Records are "sourceId,destinationId" pairs applied in order as group panel swaps, so a
		/// later pair sees the result of the earlier ones.
		/// </summary>
		protected void ReorderGroupByExpression(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);
			string[] columns = callbackValue.Split(';');
			for (int i = 0; i < columns.Length; i++)
			{
				string[] info = columns[i].Split(',');
				string sourceColumnID = info[0];
				string destColumnID = info[1];

				_owner.GroupPanel.Swap(sourceColumnID, destColumnID);
			}
		}

		/// <summary>
		/// Records are "id,scrollTop,scrollLeft", and the id is not read. Each record overwrites
		/// the same two grid-wide settings, so the last record wins; the values stay strings.
		/// </summary>
		protected void ApplyScrollPosition(string eventArgument)
		{
			eventArgument = eventArgument.Remove(eventArgument.Length - 1, 1);
            string[] scrollAreas = eventArgument.Split(';');
            foreach (string currentScroll in scrollAreas)
            {
				string[] sourceInfo = currentScroll.Split(',');
                string scrollTop = sourceInfo[1];
                string scrollLeft = sourceInfo[2];
                _owner.ClientSettings.Scrolling.ScrollTop = scrollTop;
                _owner.ClientSettings.Scrolling.ScrollLeft = scrollLeft;
            }
		}

		/// <summary>
		/// Expects a single record "scrollLeft,scrollTop,ajaxScrollTop,pageIndex". After the
		/// trailing ';' is stripped, the whole value is split on ',' only.
		/// </summary>
		protected void HandleAjaxScroll(string eventArgument)
		{
			eventArgument = eventArgument.Remove(eventArgument.Length - 1, 1);

			string[] sourceInfo = eventArgument.Split(',');
			string scrollLeft = sourceInfo[0];
			string scrollTop = sourceInfo[1];
			string ajaxScrollTop = sourceInfo[2];
			int currentPageIndex = int.Parse(sourceInfo[3]);

			_owner.ClientSettings.Scrolling.ScrollTop = scrollTop;
			_owner.ClientSettings.Scrolling.ScrollLeft = scrollLeft;
			_owner.ClientSettings.Scrolling.AJAXScrollTop = ajaxScrollTop;

			// Raises a "Page" command through the first pager item of the master view, with the
			// posted index plus one as the argument (pageIndex 2 gives "3"). This needs the master
			// view to contain at least one pager item.
			_owner.MasterTableView.GetItems(GridItemType.Pager)[0].FireCommandEvent("Page", (currentPageIndex + 1).ToString());
		}

		/// <summary>
		/// Only a pixel value is applied. "350px;" becomes "350", which Unit.Parse reads as 350
		/// pixels; a value without "px" leaves the scroll width unchanged.
		/// </summary>
		protected void ApplyScrollAreaWidth(string widthValue)
		{
			if (widthValue.IndexOf("px") != -1)
			{
				_owner.ClientSettings.Scrolling.ScrollWidth = Unit.Parse(widthValue.Replace("px;", ""));
			}
		}

		/// <summary>
		/// A grid whose current width is a percentage keeps it. Otherwise the posted value, e.g.
		/// "720px;" parsed as "720px", replaces the width.
		/// </summary>
		protected void ApplyGridWidth(string widthValue)
		{
			if (_owner.Width.ToString().IndexOf("%") == -1)
			{
				_owner.Width = Unit.Parse(widthValue.Replace(";", ""));
			}
		}

		/// <summary>
		/// Same rule as the width: a percentage height is left alone.
		/// </summary>
		protected void ApplyGridHeight(string heightValue)
		{
			if (_owner.Height.ToString().IndexOf("%") == -1)
			{
				//grid height in pixels
				_owner.Height = Unit.Parse(heightValue.Replace(";", ""));
			}
		}

		/// <summary>
		/// Applied unconditionally once the ';' is removed; Unit.Parse throws if the rest is not a
		/// valid unit.
		/// </summary>
		protected void ApplyScrollBarWidth(string widthValue)
		{
			_owner.ClientSettings.Scrolling.ScrollBarWidth = Unit.Parse(widthValue.Replace(";", ""));
		}

		/// <summary>
		/// Records are "controlId,width[,scrollWidth]". An id containing the master view's ClientID
		/// plus "_Header" sets the master view width and, for a non-percentage grid, the scroll
		/// width from the third field. Any other id sets the master view width, and also the grid
		/// width when scrolling is off.
		/// </summary>
		protected void ApplyControlResize(string widthValue)
		{
			widthValue = widthValue.Remove(widthValue.Length - 1, 1);

			string[] list = widthValue.Split(';');
			for (int i = 0; i < list.Length; i++)
			{
				string[] info = list[i].Split(',');
				string clientId = info[0];
				Unit controlWidth = Unit.Parse(info[1]);

				if (clientId.IndexOf(_owner.MasterTableView.ClientID + "_Header") != -1)
				{
					_owner.MasterTableView.Width = controlWidth;
					if (_owner.Width.ToString().IndexOf("%") == -1)
					{
						_owner.ClientSettings.Scrolling.ScrollWidth = Unit.Parse(info[2]);
					}
				}
				else
				{
					if (!_owner.ClientSettings.Scrolling.AllowScroll)
					{
						_owner.Width = controlWidth;
					}
					_owner.MasterTableView.Width = controlWidth;
				}
				// After the grid-level update, the hierarchy is also searched for a view whose
				// ClientID equals controlId exactly, and that view gets the same width.
				ResizeTableViewWidth(_owner.MasterTableView, clientId, controlWidth);
			}
		}

		/// <summary>
		/// On a match, the owner grid's width is also set when scrolling is disabled. Otherwise the
		/// search follows the usual depth-first path through data items with child items.
		/// </summary>
		private void ResizeTableViewWidth(GridTableView tableView, string clientId, Unit width)
		{
			if (tableView.ClientID == clientId)
			{
				if (!_owner.ClientSettings.Scrolling.AllowScroll)
				{
					tableView.OwnerGrid.Width = width;
				}
				tableView.Width = width;
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems)
					{
						if (item is GridDataItem)
						{
							foreach (GridTableView nestedView in (item as GridDataItem).ChildItem.NestedTableViews)
							{
								ResizeTableViewWidth(nestedView, clientId, width);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Records are "viewClientId,columnIndex", and each one starts its own search from the
		/// master view.
		/// </summary>
		protected void GroupByColumn(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);
			string[] columns = callbackValue.Split(';');
			for (int i = 0; i < columns.Length; i++)
			{
				string[] info = columns[i].Split(',');
				string clientId = info[0];
				int index = int.Parse(info[1]);

				GridTableView tableView = _owner.MasterTableView;
				GroupSpecifiedColumn(tableView, clientId, index);
			}
		}

		/// <summary>
		/// Groups the matching view by the render column at columnIndex. An out-of-range index or a
		/// column that is not groupable is skipped without error.
		/// </summary>
		private void GroupSpecifiedColumn(GridTableView tableView, string clientId, int columnIndex)
		{
			if (tableView.ClientID == clientId)
			{
				if (tableView.RenderColumns.Length > columnIndex && tableView.RenderColumns[columnIndex].Groupable)
				{
					GridGroupByExpression expression = new GridGroupByExpression(tableView.RenderColumns[columnIndex]);
					GridGroupsChangingEventArgs args = new GridGroupsChangingEventArgs(tableView, expression, GridGroupsChangingAction.Group);
					// The grid's GroupsChanging handlers can cancel the grouping or replace the
					// expression, so args.Expression is re-read before it is added.
					_owner.OnGroupsChanging(args);
					if (!args.Canceled)
					{
						expression = args.Expression;
						// A detail table adds DetailTableBinding to the PostBackEvent reason. The
						// reason is set before the expression is added and InternalRebind runs.
						GridRebindReason reason = GridRebindReason.PostBackEvent;
						if (tableView.IsDetailTable)
						{
							reason |= GridRebindReason.DetailTableBinding;
						}
						tableView.SetRebindReason(reason);
						tableView.GroupByExpressions.Add(expression);
						tableView.InternalRebind();
					}
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems)
					{
						if (item is GridDataItem)
						{
							foreach (GridTableView nestedView in (item as GridDataItem).ChildItem.NestedTableViews)
							{
								GroupSpecifiedColumn(nestedView, clientId, columnIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Records are "viewClientId,columnIndex". Hiding and showing differ only in the Display
		/// value passed down.
		/// </summary>
		protected void HideColumns(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] hiddenColumns = callbackValue.Split(';');
			for (int i = 0; i < hiddenColumns.Length; i++)
			{
				string[] info = hiddenColumns[i].Split(',');
				string clientId = info[0];
				int index = int.Parse(info[1]);

				GridTableView tableView = _owner.MasterTableView;
				DisplayColumnInSpecifiedHierarchy(tableView, clientId, index, false);
			}
		}

		protected void ShowColumns(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] shownColumns = callbackValue.Split(';');
			for (int i = 0; i < shownColumns.Length; i++)
			{
				string[] info = shownColumns[i].Split(',');
				string clientId = info[0];
				int index = int.Parse(info[1]);
				GridTableView tableView = _owner.MasterTableView;
				DisplayColumnInSpecifiedHierarchy(tableView, clientId, index, true);
			}
		}
        /// <summary>
        /// Sets Display on the render column of the matching view; an index at or beyond
        /// RenderColumns.Length is ignored.
        /// </summary>
        private void DisplayColumnInSpecifiedHierarchy(GridTableView tableView, string clientId, int columnIndex, bool display)
		{
			if (tableView.ClientID == clientId)
			{
				if (tableView.RenderColumns.Length > columnIndex)
				{
					tableView.RenderColumns[columnIndex].Display = display;					
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems)
					{
						if (item is GridDataItem)
						{
							foreach (GridTableView nestedView in (item as GridDataItem).ChildItem.NestedTableViews)
							{

								DisplayColumnInSpecifiedHierarchy(nestedView, clientId, columnIndex, display);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Records are "viewClientId,columnIndex,width"; e.g. "gv1,2,120px" sets column 2 of view
		/// gv1 to 120 pixels. int.Parse and Unit.Parse throw on malformed fields.
		/// </summary>
		protected void ResizeColumns(string eventArgument)
		{
			eventArgument = eventArgument.Remove(eventArgument.Length - 1, 1);
			string[] resizedColumns = eventArgument.Split(';');
			foreach (string resizedColumn in resizedColumns)
			{
				string[] resizeInfo = resizedColumn.Split(',');
				string clientId = resizeInfo[0];
				int index = int.Parse(resizeInfo[1]);
				Unit newWidth = Unit.Parse(resizeInfo[2]);

				GridTableView tableView = _owner.MasterTableView;
				ResizeOneColumn(tableView, clientId, newWidth, index);
			}
		}
		/// <summary>
		/// The width goes to the header style of the indexed column in two arrays: the view's
		/// RenderColumns and its RenderTableView's RenderColumns. Each is checked against its own
		/// length, so an index valid in only one of them updates only that one.
		/// </summary>
		private void ResizeOneColumn(GridTableView tableView, string clientId, Unit newWidth, int columnIndex)
		{
			if (tableView.ClientID == clientId)
			{
				if (tableView.RenderColumns.Length > columnIndex)
				{
					tableView.RenderColumns[columnIndex].HeaderStyle.Width = newWidth;
				}
				if (tableView.RenderTableView.RenderColumns.Length > columnIndex)
				{
					tableView.RenderTableView.RenderColumns[columnIndex].HeaderStyle.Width = newWidth;
				}

				return;
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems)
					{
						if (item is GridDataItem)
						{
							foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
							{
								ResizeOneColumn(childView, clientId, newWidth, columnIndex);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Records are "viewClientId,rowIndex,height", each applied through a fresh search from the
		/// master view.
		/// </summary>
		protected void ResizeRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] resizedRows = callbackValue.Split(';');
			for (int i = 0; i < resizedRows.Length; i++)
			{
				string[] resizeInfo = resizedRows[i].Split(',');
				string clientId = resizeInfo[0];
				int index = int.Parse(resizeInfo[1]);
				Unit newHeight = Unit.Parse(resizeInfo[2]);

				GridTableView tableView = _owner.MasterTableView;
				ResizeRow(tableView, clientId, index, newHeight);
			}
		}
		private void ResizeRow(GridTableView tableView, string clientId, int index, Unit newHeight)
		{
			if (tableView.ClientID == clientId)
			{
				// Row indexes refer to rows of the table returned by ExtractTable, whatever their
				// type; an index past the last row is ignored.
				GridTable table = tableView.ExtractTable();
				if (table.Rows.Count > index)
				{
					table.Rows[index].Height = newHeight;
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							ResizeRow(childView, clientId, index, newHeight);
						}
					}
				}
			}
			return;
		}

		/// <summary>
		/// Records are "viewClientId,rowIndex"; hiding and showing share one walker and differ only
		/// in the flag.
		/// </summary>
		protected void HideRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] hidedRows = callbackValue.Split(';');
			for (int i = 0; i < hidedRows.Length; i++)
			{
				string[] info = hidedRows[i].Split(',');
				string clientId = info[0];
				int index = int.Parse(info[1]);
				GridTableView tableView = _owner.MasterTableView;
				DisplayRowInSpecifiedHierarchy(tableView, clientId, index, false);
			}
		}

		protected void ShowRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] showedRows = callbackValue.Split(';');
			for (int i = 0; i < showedRows.Length; i++)
			{
				string[] info = showedRows[i].Split(',');
				string clientId = info[0];
				int index = int.Parse(info[1]);
				GridTableView tableView = _owner.MasterTableView;
				DisplayRowInSpecifiedHierarchy(tableView, clientId, index, true);
			}
		}

		private void DisplayRowInSpecifiedHierarchy(GridTableView tableView, string clientId, int index, bool display)
		{
			if (tableView.ClientID == clientId)
			{
				GridTable table = tableView.ExtractTable();
				// Only a data item at that row index changes Display. Another row type or an
				// out-of-range index leaves the table as it is.
				if (table.Rows.Count > index && table.Rows[index] is GridDataItem)
				{
					(table.Rows[index] as GridDataItem).Display = display;
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							DisplayRowInSpecifiedHierarchy(childView, clientId, index, display);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same record format as row hiding; expanding and collapsing differ only in the flag
		/// passed down.
		/// </summary>
		protected void ExpandRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] expandedRows = callbackValue.Split(';');
			for (int i = 0; i < expandedRows.Length; i++)
			{
				string[] expandInfo = expandedRows[i].Split(',');
				string clientId = expandInfo[0];
				int index = int.Parse(expandInfo[1]);

				GridTableView tableView = _owner.MasterTableView;
				ExpandRowInSpecifiedHierarchy(tableView, clientId, index, true);
			}
		}
		protected void CollapseRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] collapsedRows = callbackValue.Split(';');
			for (int i = 0; i < collapsedRows.Length; i++)
			{
				string[] collapseInfo = collapsedRows[i].Split(',');
				string clientId = collapseInfo[0];
				int index = int.Parse(collapseInfo[1]);
				GridTableView tableView = _owner.MasterTableView;
				ExpandRowInSpecifiedHierarchy(tableView, clientId, index, false);
			}
		}
		/// <summary>
		/// Sets Expanded only on an in-range data item row, and stops descending at the view whose
		/// ClientID matches.
		/// </summary>
		private void ExpandRowInSpecifiedHierarchy(GridTableView tableView, string clientId, int index, bool expanded)
		{
			if (tableView.ClientID == clientId)
			{
				GridTable table = tableView.ExtractTable();
				if (table.Rows.Count > index && table.Rows[index] is GridDataItem)
				{
					(table.Rows[index] as GridDataItem).Expanded = expanded;
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems)
					{
						if (item is GridDataItem)
						{
							foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
							{
								ExpandRowInSpecifiedHierarchy(childView, clientId, index, expanded);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Targets group header rows instead of data rows; records are "viewClientId,rowIndex".
		/// </summary>
		protected void ExpandGroupRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] expandedRows = callbackValue.Split(';');
			for (int i = 0; i < expandedRows.Length; i++)
			{
				string[] expandInfo = expandedRows[i].Split(',');
				string clientId = expandInfo[0];
				int index = int.Parse(expandInfo[1]);
				GridTableView tableView = _owner.MasterTableView;
				ExpandGroupRowsInSpecifiedHierarchy(tableView, clientId, index, true);
			}
		}

		protected void CollapseGroupRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] expandedRows = callbackValue.Split(';');
			for (int i = 0; i < expandedRows.Length; i++)
			{
				string[] expandInfo = expandedRows[i].Split(',');
				string clientId = expandInfo[0];
				int index = int.Parse(expandInfo[1]);
				GridTableView tableView = _owner.MasterTableView;
				ExpandGroupRowsInSpecifiedHierarchy(tableView, clientId, index, false);
			}
		}
		private void ExpandGroupRowsInSpecifiedHierarchy(GridTableView tableView, string clientId, int index, bool expand)
		{
			if (tableView.ClientID == clientId)
			{
				GridTable table = tableView.ExtractTable();
				// Only a group header item at the index is changed.
				if (table.Rows.Count > index && table.Rows[index] is GridGroupHeaderItem)
				{
					(table.Rows[index] as GridGroupHeaderItem).Expanded = expand;
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							ExpandGroupRowsInSpecifiedHierarchy(childView, clientId, index, expand);
						}
					}
				}
			}
		}

		/// <summary>
		/// Records are a view id followed by any number of row indexes; e.g. "gv1,0,3,;" selects
		/// rows 0 and 3 of gv1.
		/// </summary>
		protected void SelectRows(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] selectedRows = callbackValue.Split(';');
			// Clearing first makes the posted list the complete new selection rather than an
			// addition to the old one.
			_owner.SelectedIndexes.Clear();
			for (int i = 0; i < selectedRows.Length; i++)
			{
				string[] selectInfo = selectedRows[i].Split(',');
				string clientId = selectInfo[0];
				GridTableView tableView = _owner.MasterTableView;
				for (int j = 1; j < selectInfo.Length; j++)
				{
					// Empty fields, such as the one after a trailing comma, are skipped rather
					// than parsed.
					if (selectInfo[j] != "")
					{
						int index = int.Parse(selectInfo[j]);
						SelectRowInSpecifiedHierarchy(tableView, clientId, index);
					}
				}
			}
			// Split always returns at least one element, so SelectedIndexChanged is raised once
			// per call, after all rows are marked.
			if (selectedRows.Length > 0)
			{
				_owner.RaiseSelectedIndexChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Marks only data item rows as selected and never clears a selection itself.
		/// </summary>
		private void SelectRowInSpecifiedHierarchy(GridTableView tableView, string clientId, int index)
		{
			if (tableView.ClientID == clientId)
			{
				GridTable table = tableView.ExtractTable();
				if (table.Rows.Count > index)
				{
					TableRow row = tableView.ExtractTable().Rows[index];
					if (row is GridDataItem)
					{
						(row as GridDataItem).Selected = true;
					}
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							SelectRowInSpecifiedHierarchy(childView, clientId, index);
						}
					}
				}
			}
		}

		protected void ApplyRowSelection(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] selectedRows = callbackValue.Split(';');
			for (int i = 0; i < selectedRows.Length; i++)
			{
				string[] selectInfo = selectedRows[i].Split(',');
				string clientId = selectInfo[0];
				int index = int.Parse(selectInfo[1]);
				GridTableView tableView = _owner.MasterTableView;
				ApplyRowSelectionInSpecifiedHierarchy(tableView, clientId, index);
			}
		}

		private void ApplyRowSelectionInSpecifiedHierarchy(GridTableView tableView, string clientId, int index)
		{
			if (tableView.ClientID == clientId)
			{
				tableView.ExtractTable();
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							ApplyRowSelectionInSpecifiedHierarchy(childView, clientId, index);
						}
					}
				}
			}
		}

		/// <summary>
		/// Records are "viewClientId,sourceColumn,destinationColumn". The two column strings are
		/// passed to SwapColumns on the matching view, record by record in posted order.
		/// </summary>
		internal void ReorderColumns(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] reorderedColumns = callbackValue.Split(';');
			for (int i = 0; i < reorderedColumns.Length; i++)
			{
				string[] reorderInfo = reorderedColumns[i].Split(',');
				string clientId = reorderInfo[0];
				string sourceColumn = reorderInfo[1];
				string destinationColumn = reorderInfo[2];
				GridTableView tableView = _owner.MasterTableView;
				ReorderColumnsInSpecifiedHierarchy(tableView, clientId, sourceColumn, destinationColumn);
			}
		}

		private void ReorderColumnsInSpecifiedHierarchy(GridTableView tableView, string clientId, string sourceColumn, string destinationColumn)
		{
			if (tableView.ClientID == clientId)
			{
				tableView.SwapColumns(sourceColumn, destinationColumn);
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							ReorderColumnsInSpecifiedHierarchy(childView, clientId, sourceColumn, destinationColumn);
						}
					}
				}
			}
		}

		/// <summary>
		/// Records are "viewClientId,rowIndex".
		/// </summary>
		protected void EditRow(string callbackValue)
		{
			callbackValue = callbackValue.Remove(callbackValue.Length - 1, 1);

			string[] editedRows = callbackValue.Split(';');
			for (int i = 0; i < editedRows.Length; i++)
			{
				string[] editInfo = editedRows[i].Split(',');
				string clientId = editInfo[0];
				int index = int.Parse(editInfo[1]);
				GridTableView tableView = _owner.MasterTableView;
				EditRowInSpecifiedHierarchy(tableView, clientId, index);
			}
		}

		private void EditRowInSpecifiedHierarchy(GridTableView tableView, string clientId, int index)
		{
			if (tableView.ClientID == clientId)
			{
				GridTable table = tableView.ExtractTable();
				if (table.Rows.Count > index)
				{
					(table.Rows[index] as GridItem).Edit = true;
					// The matching view is rebound right after the row is put in edit mode, once
					// per record.
					tableView.Rebind();
				}
			}
			else
			{
				foreach (GridItem item in tableView.Items)
				{
					if (item.HasChildItems && item is GridDataItem)
					{
						foreach (GridTableView childView in (item as GridDataItem).ChildItem.NestedTableViews)
						{
							EditRowInSpecifiedHierarchy(childView, clientId, index);
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts the records posted under one key. valuesArg holds ';'-terminated records whose
		/// first field is a key. Each record whose key equals arg is appended without its key, so
		/// the result is either empty or a list like "a,b;c,d;". Null or empty posted data, or an
		/// empty arg, gives an empty string.
		/// </summary>
		internal string MergeClientValues(string arg, string valuesArg)
		{
			string resultValueArgument = "";

			if (valuesArg != "" && valuesArg != null && arg != "")
			{
				string[] valuesArguments = valuesArg.Remove(valuesArg.Length - 1, 1).Split(';'); //remove final ;
				for (int valueArgIterator = 0; valueArgIterator < valuesArguments.Length; valueArgIterator++)
				{
					string[] resultArguments = valuesArguments[valueArgIterator].Split(',');
					if (resultArguments[0] == arg)
					{
						// Blanking the key leaves a leading comma after the join; e.g.
						// ["HidedRows","gv1","2"] becomes ",gv1,2".
						resultArguments[0] = "";
						resultValueArgument = resultValueArgument + string.Join(",", resultArguments) + ";";
						// Only the first appended record's comma sits at index 0, and it is
						// dropped here.
						if (resultValueArgument.IndexOf(",") == 0)
						{
							resultValueArgument = resultValueArgument.Remove(0, 1);
						}
						// Later records join as ";,", so "gv1,2;,gv1,4;" loses the comma after the
						// last such pair and becomes "gv1,2;gv1,4;". Because this runs after every
						// append, there is only ever one pair to fix.
						if (resultValueArgument.LastIndexOf(";,") != -1)
						{
							resultValueArgument = resultValueArgument.Remove(resultValueArgument.LastIndexOf(";,") + 1, 1);
						}
					}
				}
			}
			return resultValueArgument;
		}
    }
}

/*
 * Declares the delegates and argument classes the grid raises its events with. Each argument
 * object carries what its constructor is given: the reason the grid needs its data source again,
 * the detail table view about to be bound, or the item an event concerns. The command arguments
 * also carry a Canceled flag that a handler may set.
 */
using System;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	public delegate void GridNeedDataSourceEventHandler(object source, GridNeedDataSourceEventArgs e);

	public class GridNeedDataSourceEventArgs : EventArgs
	{
		private GridRebindReason _rebindReason;

		public GridNeedDataSourceEventArgs(GridRebindReason rebindReason)
		{
			_rebindReason = rebindReason;
		}

		public GridRebindReason RebindReason
		{
			get
			{
				return _rebindReason;
			}
		}
	}

	public delegate void GridDetailTableDataBindEventHandler(object source, GridDetailTableDataBindEventArgs e);

	public class GridDetailTableDataBindEventArgs : EventArgs
	{
		private GridTableView _detailTableView;

		public GridDetailTableDataBindEventArgs(GridTableView detailTableView)
		{
			_detailTableView = detailTableView;
		}

		public GridTableView DetailTableView
		{
			get
			{
				return _detailTableView;
			}
		}
	}

	public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

	public class GridItemEventArgs : EventArgs
	{
		private GridItem _item;

		public GridItemEventArgs(GridItem item)
		{
			_item = item;
		}

		public GridItem Item
		{
			get
			{
				return _item;
			}
		}
	}

	public delegate void GridCommandEventHandler(object source, GridCommandEventArgs e);

	/// <summary>
	/// A command bubbled from a control inside an item; Canceled stops the grid's own handling of it.
	/// </summary>
	public class GridCommandEventArgs : CommandEventArgs
	{
		private GridItem _item;
		private bool _canceled;

		/// <summary>
		/// The base constructor copies the command name and argument from originalArgs, so handlers
		/// see the bubbled command unchanged, together with the item it came from.
		/// </summary>
		public GridCommandEventArgs(GridItem item, CommandEventArgs originalArgs)
			: base(originalArgs)
		{
			_item = item;
		}

		public GridItem Item
		{
			get
			{
				return _item;
			}
		}

		public bool Canceled
		{
			get
			{
				return _canceled;
			}
			set
			{
				_canceled = value;
			}
		}
	}
}

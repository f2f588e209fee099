using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// The grid: a master table view (with detail tables under its expanded items) bound through
	/// NeedDataSource / DetailTableDataBind, raising ItemCreated and ItemCommand for
	/// its items and carrying out the built-in commands (ExpandCollapse, Edit, Update, Cancel,
	/// InitInsert, PerformInsert).
	/// </summary>
	[ParseChildren(true), PersistChildren(false)]
	public partial class RadGrid : WebControl, INamingContainer
	{
		private GridTableView _masterTableView;
		private ArrayList _editIndexes;

		private static readonly object EventNeedDataSource = new object();
		private static readonly object EventDetailTableDataBind = new object();
		private static readonly object EventItemCreated = new object();
		private static readonly object EventItemCommand = new object();

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridTableView MasterTableView
		{
			get
			{
				if (_masterTableView == null)
				{
					_masterTableView = new GridTableView(this);
				}
				return _masterTableView;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get
			{
				return MasterTableView.DataSource;
			}
			set
			{
				MasterTableView.DataSource = value;
			}
		}

		/// <summary>
		/// The hierarchical indexes (GridItem.ItemIndexHierarchical) of the items shown in edit mode
		/// from the next binding on.
		/// </summary>
		[Browsable(false)]
		public ArrayList EditIndexes
		{
			get
			{
				if (_editIndexes == null)
				{
					_editIndexes = IndexesInViewState("EditIndexes");
				}
				return _editIndexes;
			}
		}

		/// <summary>
		/// A list of item indexes kept in view state under the key, saved with its changes.
		/// </summary>
		internal ArrayList IndexesInViewState(string key)
		{
			ArrayList indexes = (ArrayList)ViewState[key];
			if (indexes == null)
			{
				indexes = new ArrayList();
			}
			ViewState[key] = indexes;
			ViewState.SetItemDirty(key, true);
			return indexes;
		}

		#region Events

		public event GridNeedDataSourceEventHandler NeedDataSource
		{
			add
			{
				Events.AddHandler(EventNeedDataSource, value);
			}
			remove
			{
				Events.RemoveHandler(EventNeedDataSource, value);
			}
		}

		public event GridDetailTableDataBindEventHandler DetailTableDataBind
		{
			add
			{
				Events.AddHandler(EventDetailTableDataBind, value);
			}
			remove
			{
				Events.RemoveHandler(EventDetailTableDataBind, value);
			}
		}

		public event GridItemEventHandler ItemCreated
		{
			add
			{
				Events.AddHandler(EventItemCreated, value);
			}
			remove
			{
				Events.RemoveHandler(EventItemCreated, value);
			}
		}

		public event GridCommandEventHandler ItemCommand
		{
			add
			{
				Events.AddHandler(EventItemCommand, value);
			}
			remove
			{
				Events.RemoveHandler(EventItemCommand, value);
			}
		}

		protected internal virtual void OnNeedDataSource(GridNeedDataSourceEventArgs e)
		{
			GridNeedDataSourceEventHandler handler = (GridNeedDataSourceEventHandler)Events[EventNeedDataSource];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected internal virtual void OnDetailTableDataBind(GridDetailTableDataBindEventArgs e)
		{
			GridDetailTableDataBindEventHandler handler = (GridDetailTableDataBindEventHandler)Events[EventDetailTableDataBind];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected internal virtual void OnItemCreated(GridItemEventArgs e)
		{
			GridItemEventHandler handler = (GridItemEventHandler)Events[EventItemCreated];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnItemCommand(GridCommandEventArgs e)
		{
			GridCommandEventHandler handler = (GridCommandEventHandler)Events[EventItemCommand];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion

		#region Binding

		/// <summary>
		/// Asks for the data again (NeedDataSource) and binds the master table to it.
		/// </summary>
		public void Rebind()
		{
			MasterTableView.Rebind();
		}

		/// <summary>
		/// Binds the master table to DataSource, asking for it (NeedDataSource) when none was given.
		/// </summary>
		public override void DataBind()
		{
			OnDataBinding(EventArgs.Empty);
			EnsureChildControls();
			if (DataSource == null)
			{
				MasterTableView.Rebind();
			}
			else
			{
				MasterTableView.DataBind();
			}
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			// The page parser leaves the MasterTableView element with a null ID and so without an
			// automatic one; client-state postbacks find the table views by their client ids.
			if (MasterTableView.ID == null)
			{
				MasterTableView.ID = "MasterTableView";
			}
			Controls.Add(MasterTableView);
		}

		/// <summary>
		/// A grid not bound yet (first request) asks for its data here.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			EnsureChildControls();
			if (!MasterTableView.HasStructure)
			{
				DataBind();
			}
			base.OnPreRender(e);
		}

		#endregion

		#region Commands

		protected override bool OnBubbleEvent(object source, EventArgs args)
		{
			GridCommandEventArgs e = args as GridCommandEventArgs;
			if (e == null)
			{
				return false;
			}
			OnItemCommand(e);
			if (!e.Canceled)
			{
				ExecuteCommand(e);
			}
			return true;
		}

		/// <summary>
		/// The grid's own handling of a command from an item. Edit, Update, Cancel and the insert
		/// commands change what is shown in edit mode and bind the grid again; nothing is written to
		/// the data source.
		/// </summary>
		private void ExecuteCommand(GridCommandEventArgs e)
		{
			GridItem item = e.Item;
			switch (e.CommandName)
			{
				case "ExpandCollapse":
					if (item is GridDataItem)
					{
						((GridDataItem)item).Expanded = !((GridDataItem)item).Expanded;
					}
					break;
				case "Edit":
					item.Edit = true;
					Rebind();
					break;
				case "Update":
				case "Cancel":
				case "PerformInsert":
					item.Edit = false;
					Rebind();
					break;
				case "InitInsert":
					item.OwnerTableView.IsItemInserted = true;
					Rebind();
					break;
				case "Page":
				case "Sort":
					item.OwnerTableView.ExecutePagingSortingCommand(e);
					break;
			}
		}

		#endregion

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}
	}
}

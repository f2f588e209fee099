using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// The grid's client-state postbacks (__EVENTARGUMENT names the case, the form field
	/// ClientID + "PostDataValue" carries the values), paging, selection and the group panel.
	/// </summary>
	public partial class RadGrid : IPostBackEventHandler
	{
		private GridClientSettings _clientSettings;
		private GridGroupPanel _groupPanel;
		private ArrayList _selectedIndexes;

		private static readonly object EventSelectedIndexChanged = new object();
		private static readonly object EventGroupsChanging = new object();

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridClientSettings ClientSettings
		{
			get
			{
				if (_clientSettings == null)
				{
					_clientSettings = new GridClientSettings();
				}
				return _clientSettings;
			}
		}

		[Browsable(false)]
		public GridGroupPanel GroupPanel
		{
			get
			{
				if (_groupPanel == null)
				{
					_groupPanel = new GridGroupPanel(this);
				}
				return _groupPanel;
			}
		}

		[Browsable(false)]
		public int CurrentPageIndex
		{
			get
			{
				return MasterTableView.CurrentPageIndex;
			}
			set
			{
				MasterTableView.CurrentPageIndex = value;
			}
		}

		[Browsable(false)]
		public int PageCount
		{
			get
			{
				return MasterTableView.PageCount;
			}
		}

		/// <summary>
		/// The hierarchical indexes (GridItem.ItemIndexHierarchical) of the selected data items.
		/// </summary>
		[Browsable(false)]
		public IList SelectedIndexes
		{
			get
			{
				if (_selectedIndexes == null)
				{
					_selectedIndexes = IndexesInViewState("SelectedIndexes");
				}
				return _selectedIndexes;
			}
		}

		public event EventHandler SelectedIndexChanged
		{
			add
			{
				Events.AddHandler(EventSelectedIndexChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedIndexChanged, value);
			}
		}

		public event GridGroupsChangingEventHandler GroupsChanging
		{
			add
			{
				Events.AddHandler(EventGroupsChanging, value);
			}
			remove
			{
				Events.RemoveHandler(EventGroupsChanging, value);
			}
		}

		internal void RaiseSelectedIndexChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventSelectedIndexChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected internal virtual void OnGroupsChanging(GridGroupsChangingEventArgs e)
		{
			GridGroupsChangingEventHandler handler = (GridGroupsChangingEventHandler)Events[EventGroupsChanging];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			RaisePostBackEvent(eventArgument);
		}

		protected virtual void RaisePostBackEvent(string eventArgument)
		{
			// The table views (their view state with them) and their rows of the last request are
			// built again before the cases look at them.
			EnsureChildControls();
			ExtractTables(MasterTableView);
			new GridClientStateHandler(this).ProcessPostData(eventArgument, Page.Request.Form);
		}

		/// <summary>
		/// Builds the rows of the view and of the bound detail tables under its items.
		/// </summary>
		private static void ExtractTables(GridTableView view)
		{
			view.ExtractTable();
			foreach (GridDataItem item in view.Items)
			{
				if (item.ChildItem != null)
				{
					foreach (GridTableView detailView in item.ChildItem.NestedTableViews)
					{
						if (detailView.HasStructure)
						{
							ExtractTables(detailView);
						}
					}
				}
			}
		}

		/// <summary>
		/// The group panel, the master table (in a scrolling box when AllowScroll), the hidden
		/// field the client posts its values in and the client settings.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			GroupPanel.Render(writer);
			GridScrolling scrolling = ClientSettings.Scrolling;
			if (scrolling.AllowScroll)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_GridData");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
				if (!scrolling.ScrollWidth.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, scrolling.ScrollWidth.ToString());
				}
				if (!Height.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				base.RenderContents(writer);
				writer.RenderEndTag();
			}
			else
			{
				base.RenderContents(writer);
			}
			ClientSettings.Render(writer, this);
		}
	}
}

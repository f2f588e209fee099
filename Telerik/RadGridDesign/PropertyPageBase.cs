using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// A component-editor page over a GridTableView: its settings page control edits the table
	/// through a GridTableViewAdapter, and the page is the design surface of that control.
	/// </summary>
	internal abstract class PropertyPageBase : ComponentEditorPage, IGridDesignSurface
	{
		private GridEditor gridEditor;
		private DesignOptions options;

		protected abstract string HelpKeyword
		{
			get;
		}

		protected bool IsDataGrid
		{
			get
			{
				return GetGridDataList() is GridTableView;
			}
		}

		public override void SetComponent(IComponent component)
		{
			base.SetComponent(component);
			options = new GridTableViewAdapter((GridTableView)component);
			gridEditor = new GridEditor(this);
			gridEditor.IsDirtyChanged += new EventHandler(GridEditor_IsDirtyChanged);
		}

		public override void Activate()
		{
			gridEditor.BeginUpdate();
			base.Activate();
			gridEditor.EndUpdate();
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			gridEditor.IsDirty = false;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			GridSettingsPageBase page = e.Control as GridSettingsPageBase;
			if (page != null)
			{
				page.GridEditor = gridEditor;
			}
		}

		private void GridEditor_IsDirtyChanged(object sender, EventArgs e)
		{
			if (gridEditor.IsDirty)
			{
				SetDirty();
			}
		}

		protected GridBaseDataList GetGridDataList()
		{
			return (GridBaseDataList)Component;
		}

		// Tells the designer host that the grid holding the table changed.
		protected void UpdateFormatting()
		{
			RadGrid grid = ((IGridDesignSurface)this).ActiveGrid;
			IComponentChangeService changes = (IComponentChangeService)grid.Site.GetService(typeof(IComponentChangeService));
			if (changes != null)
			{
				changes.OnComponentChanged(grid, null, null, null);
			}
		}

		protected void ResetFormatting()
		{
			Style[] styles = new Style[] { options.ControlStyle, options.HeaderStyle, options.FooterStyle, options.ItemStyle, options.AlternatingItemStyle, options.SelectedItemStyle, options.EditItemStyle, options.GroupHeaderItemStyle };
			foreach (Style style in styles)
			{
				style.Reset();
			}
		}

		protected bool HasChanges()
		{
			return gridEditor.IsDirty;
		}

		protected void ApplySettings()
		{
			ApplyChanges();
		}

		#region IGridDesignSurface

		RadGrid IGridDesignSurface.ActiveGrid
		{
			get
			{
				return ((GridTableView)Component).OwnerGrid;
			}
		}

		GridDesigner IGridDesignSurface.Designer
		{
			get
			{
				RadGrid grid = ((IGridDesignSurface)this).ActiveGrid;
				IDesignerHost host = (IDesignerHost)grid.Site.GetService(typeof(IDesignerHost));
				return (GridDesigner)host.GetDesigner(grid);
			}
		}

		GridTableView IGridDesignSurface.TableView
		{
			get
			{
				return (GridTableView)Component;
			}
		}

		DesignOptions IGridDesignSurface.Options
		{
			get
			{
				return options;
			}
		}

		void IGridDesignSurface.Refresh()
		{
			gridEditor.BeginUpdate();
			LoadComponent();
			gridEditor.EndUpdate();
		}

		bool IGridDesignSurface.CanApply()
		{
			return gridEditor.IsDirty;
		}

		void IGridDesignSurface.Close()
		{
			FindForm().Close();
		}

		#endregion

		#region Design-time data sources

		/// <summary>
		/// A design-time data source that is a list: the fields of its items are the key fields.
		/// </summary>
		internal class EnumerableDataSource
		{
			private IEnumerable source;
			private string currentDataMember;

			public EnumerableDataSource(string name, IEnumerable source)
			{
				this.source = source;
			}

			protected EnumerableDataSource()
			{
			}

			public virtual bool HasDataMembers
			{
				get
				{
					return false;
				}
			}

			public virtual bool AllowDataMemberNotInList
			{
				get
				{
					return false;
				}
			}

			public virtual string[] DataMembers
			{
				get
				{
					return new string[0];
				}
			}

			public string CurrentDataMember
			{
				get
				{
					return currentDataMember;
				}
				set
				{
					currentDataMember = value;
				}
			}

			public virtual PropertyDescriptorCollection DataKeyNamesProperties
			{
				get
				{
					return GetItemProperties(source);
				}
			}

			protected static PropertyDescriptorCollection GetItemProperties(IEnumerable list)
			{
				if (list is ITypedList)
				{
					return ((ITypedList)list).GetItemProperties(null);
				}
				if (list != null)
				{
					IEnumerator items = list.GetEnumerator();
					if (items.MoveNext() && items.Current != null)
					{
						return TypeDescriptor.GetProperties(items.Current);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// A design-time data source that gives a list (for example a DataSet): when that list holds
		/// lists, their names are the data members, and the fields of the chosen one the key fields.
		/// </summary>
		internal class ListSourceDataSource : EnumerableDataSource
		{
			private IListSource source;

			public ListSourceDataSource(string name, IListSource source)
			{
				this.source = source;
			}

			public override bool HasDataMembers
			{
				get
				{
					return source.ContainsListCollection;
				}
			}

			public override string[] DataMembers
			{
				get
				{
					PropertyDescriptorCollection members = ((ITypedList)source.GetList()).GetItemProperties(null);
					string[] names = new string[members.Count];
					for (int i = 0; i < names.Length; i++)
					{
						names[i] = members[i].Name;
					}
					return names;
				}
			}

			public override PropertyDescriptorCollection DataKeyNamesProperties
			{
				get
				{
					IList list = source.GetList();
					if (!source.ContainsListCollection)
					{
						return GetItemProperties(list);
					}
					ITypedList lists = (ITypedList)list;
					PropertyDescriptor member = string.IsNullOrEmpty(CurrentDataMember) ? null : lists.GetItemProperties(null)[CurrentDataMember];
					return member == null ? null : lists.GetItemProperties(new PropertyDescriptor[] { member });
				}
			}
		}

		/// <summary>
		/// A design-time data source that is neither a list nor gives one (or none is chosen): any
		/// data member may be typed, and no key fields are known.
		/// </summary>
		internal class ComponentDataSource : EnumerableDataSource
		{
			public ComponentDataSource(string name, IComponent component)
			{
			}

			public override bool AllowDataMemberNotInList
			{
				get
				{
					return true;
				}
			}
		}

		#endregion
	}
}

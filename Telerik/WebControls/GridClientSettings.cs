using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// What the grid's client script works with: the active row and the scrolling state, posted back
	/// by the client and written again into the page.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridClientSettings
	{
		private string _activeRowData = "";
		private GridScrolling _scrolling = new GridScrolling();

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ActiveRowData
		{
			get { return _activeRowData; }
			set { _activeRowData = value; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public GridScrolling Scrolling
		{
			get { return _scrolling; }
		}

		/// <summary>The hidden field the client posts its values in and a script object with the settings and the selected items.</summary>
		internal void Render(HtmlTextWriter writer, RadGrid grid)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, grid.ClientID + "PostDataValue");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, grid.ClientID + "PostDataValue");
			writer.AddAttribute(HtmlTextWriterAttribute.Value, "");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			string[] selected = new string[grid.SelectedIndexes.Count];
			grid.SelectedIndexes.CopyTo(selected, 0);
			writer.Write("<script type=\"text/javascript\">window[\"{0}_ClientSettings\"] = {{ ActiveRowData: \"{1}\", SelectedIndexes: \"{8}\", Scrolling: {{ AllowScroll: {2}, ScrollTop: \"{3}\", ScrollLeft: \"{4}\", AJAXScrollTop: \"{5}\", ScrollWidth: \"{6}\", ScrollBarWidth: \"{7}\" }} }};</script>",
				grid.ClientID, Js(_activeRowData), _scrolling.AllowScroll ? "true" : "false", Js(_scrolling.ScrollTop), Js(_scrolling.ScrollLeft),
				Js(_scrolling.AJAXScrollTop), _scrolling.ScrollWidth.ToString(CultureInfo.InvariantCulture), _scrolling.ScrollBarWidth.ToString(CultureInfo.InvariantCulture), string.Join(",", selected));
		}

		private static string Js(string value)
		{
			return HttpUtility.JavaScriptStringEncode(value);
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridScrolling
	{
		private bool _allowScroll;
		private string _scrollTop = "";
		private string _scrollLeft = "";
		private string _ajaxScrollTop = "";
		private Unit _scrollWidth = Unit.Empty;
		private Unit _scrollBarWidth = Unit.Empty;

		/// <summary>The master table scrolls inside a box of the grid's height and ScrollWidth.</summary>
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool AllowScroll
		{
			get { return _allowScroll; }
			set { _allowScroll = value; }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ScrollTop
		{
			get { return _scrollTop; }
			set { _scrollTop = value; }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ScrollLeft
		{
			get { return _scrollLeft; }
			set { _scrollLeft = value; }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string AJAXScrollTop
		{
			get { return _ajaxScrollTop; }
			set { _ajaxScrollTop = value; }
		}

		[NotifyParentProperty(true)]
		public Unit ScrollWidth
		{
			get { return _scrollWidth; }
			set { _scrollWidth = value; }
		}

		[NotifyParentProperty(true)]
		public Unit ScrollBarWidth
		{
			get { return _scrollBarWidth; }
			set { _scrollBarWidth = value; }
		}
	}

	/// <summary>
	/// The panel above the master table listing its group-by expressions; the client ungroups or
	/// reorders them by the ids of the panel's items.
	/// </summary>
	public class GridGroupPanel
	{
		private RadGrid _owner;

		internal GridGroupPanel(RadGrid owner)
		{
			_owner = owner;
		}

		private string ItemIdPrefix
		{
			get { return _owner.ClientID + "_GroupPanel_"; }
		}

		private int IndexOf(string clientId)
		{
			int index;
			if (clientId.StartsWith(ItemIdPrefix) && int.TryParse(clientId.Substring(ItemIdPrefix.Length), out index) && index < _owner.MasterTableView.GroupByExpressions.Count)
			{
				return index;
			}
			return -1;
		}

		/// <summary>Removes the expression of the panel item clientId and binds the grid again.</summary>
		public void Ungroup(string clientId)
		{
			int index = IndexOf(clientId);
			if (index != -1)
			{
				_owner.MasterTableView.GroupByExpressions.RemoveAt(index);
				_owner.Rebind();
			}
		}

		/// <summary>Exchanges the expressions of two panel items and binds the grid again.</summary>
		public void Swap(string sourceId, string destinationId)
		{
			int source = IndexOf(sourceId);
			int destination = IndexOf(destinationId);
			if (source != -1 && destination != -1)
			{
				_owner.MasterTableView.GroupByExpressions.Swap(source, destination);
				_owner.Rebind();
			}
		}

		internal void Render(HtmlTextWriter writer)
		{
			GridGroupByExpressionCollection expressions = _owner.MasterTableView.GroupByExpressions;
			if (expressions.Count == 0)
			{
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Id, _owner.ClientID + "_GroupPanel");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "GroupPanel");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			for (int i = 0; i < expressions.Count; i++)
			{
				string text = "";
				foreach (GridGroupByField field in expressions[i].GroupByFields)
				{
					text += (text == "" ? "" : ", ") + HttpUtility.HtmlEncode(field.HeaderText);
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ItemIdPrefix + i);
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "GroupPanelItem");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write(text);
				writer.RenderEndTag();
				writer.Write(" ");
			}
			writer.RenderEndTag();
		}
	}
}

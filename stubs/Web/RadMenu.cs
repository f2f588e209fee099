// Stands in for the maker's menu control (RadMenu, RadMenuItem), which is not part of this program:
// a list of items kept across postbacks, each shown with its text, value and tooltip.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace Telerik.WebControls
{
	public class RadMenuItem
	{
		public string ID;
		public string Text;
		public string Value;
		public string ToolTip;
	}

	public class RadMenu : WebControl
	{
		public readonly List<RadMenuItem> Items = new List<RadMenuItem>();

		public RadMenu() : base(HtmlTextWriterTag.Ul)
		{
		}

		protected override object SaveViewState()
		{
			List<string[]> items = new List<string[]>();
			foreach (RadMenuItem item in Items)
			{
				items.Add(new string[] { item.ID, item.Text, item.Value, item.ToolTip });
			}
			return new Pair(base.SaveViewState(), items.ToArray());
		}

		protected override void LoadViewState(object savedState)
		{
			Pair state = (Pair)savedState;
			base.LoadViewState(state.First);
			foreach (string[] item in (string[][])state.Second)
			{
				Items.Add(new RadMenuItem { ID = item[0], Text = item[1], Value = item[2], ToolTip = item[3] });
			}
		}

		/// <summary>
		/// Client id of an item's element, which a tooltip manager targets; an ID given to more
		/// than one item gets the item's place among them, so that the ids stay unique.
		/// </summary>
		internal string ItemClientID(RadMenuItem item)
		{
			int sameIdBefore = 0;
			foreach (RadMenuItem other in Items)
			{
				if (other == item)
				{
					break;
				}
				if (other.ID == item.ID)
				{
					sameIdBefore++;
				}
			}
			return ClientID + "_" + item.ID + ((sameIdBefore > 0) ? "_" + sameIdBefore : "");
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			foreach (RadMenuItem item in Items)
			{
				if (item.ID != null)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Id, ItemClientID(item));
				}
				writer.AddAttribute("data-value", item.Value);
				// a tooltip manager targeting the item shows its tooltip instead of the title
				if (!string.IsNullOrEmpty(item.ToolTip) && !RadToolTipManager.IsTarget(Page, item.ID))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Li);
				writer.WriteEncodedText(item.Text);
				writer.RenderEndTag();
			}
		}
	}
}

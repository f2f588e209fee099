// Stands in for the maker's tooltip manager control, which is not part of this program: it shows the
// tooltips of its target controls (kept across postbacks) itself, when the pointer is over them.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.WebControls;

namespace Telerik.Web.UI
{
	public class RadToolTipManager : WebControl
	{
		public readonly List<string> TargetControls = new List<string>();

		protected override object SaveViewState()
		{
			return new Pair(base.SaveViewState(), TargetControls.ToArray());
		}

		protected override void LoadViewState(object savedState)
		{
			Pair state = (Pair)savedState;
			base.LoadViewState(state.First);
			TargetControls.AddRange((string[])state.Second);
		}

		private static IEnumerable<Control> Descendants(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
				{
					yield return descendant;
				}
			}
		}

		/// <summary>Whether a tooltip manager on the page targets the control or menu item of that ID.</summary>
		internal static bool IsTarget(Control page, string id)
		{
			foreach (Control control in Descendants(page))
			{
				if (control is RadToolTipManager && ((RadToolTipManager)control).TargetControls.Contains(id))
				{
					return true;
				}
			}
			return false;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			List<string> done = new List<string>();
			int n = 0;
			foreach (string id in TargetControls)
			{
				if (done.Contains(id))
				{
					continue;
				}
				done.Add(id);
				foreach (Control control in Descendants(Page))
				{
					if (control is RadMenu)
					{
						foreach (RadMenuItem item in ((RadMenu)control).Items)
						{
							if (item.ID == id)
							{
								RenderToolTip(writer, ((RadMenu)control).ItemClientID(item), item.ToolTip, n++);
							}
						}
					}
				}
			}
		}

		/// <summary>The tooltip for the element of that client id.</summary>
		private void RenderToolTip(HtmlTextWriter writer, string targetClientID, string toolTip, int n)
		{
			string tipClientID = ClientID + "_" + n;
			writer.AddAttribute(HtmlTextWriterAttribute.Id, tipClientID);
			writer.AddAttribute("data-target", targetClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "tooltip");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
			writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#ffffe1");
			writer.AddStyleAttribute("border", "1px solid #767676");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.WriteEncodedText(toolTip);
			writer.RenderEndTag();
			writer.Write("<script type=\"text/javascript\">(function(){var t=document.getElementById('" + targetClientID + "'),d=document.getElementById('" + tipClientID + "');if(t){t.onmouseover=function(){var r=t.getBoundingClientRect();d.style.left=(r.left+window.scrollX)+'px';d.style.top=(r.bottom+window.scrollY)+'px';d.style.display='block';};t.onmouseout=function(){d.style.display='none';};}})();</script>");
		}
	}
}

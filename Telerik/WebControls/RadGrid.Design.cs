using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Web;
using System.Web.UI.Design;
using Telerik.RadGridDesign;

namespace Telerik.WebControls
{
	[Designer(typeof(GridDesigner)), Editor(typeof(GridPropertyBuilderEditor), typeof(ComponentEditor))]
	public partial class RadGrid
	{
		/// <summary>
		/// The name of the grid's skin: a folder under SkinsPath.
		/// </summary>
		[Editor(typeof(GridSkinEditor), typeof(UITypeEditor)), DefaultValue("")]
		public string Skin
		{
			get
			{
				object o = ViewState["Skin"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["Skin"] = value;
			}
		}

		/// <summary>
		/// The application-relative folder holding one folder per skin.
		/// </summary>
		[DefaultValue("~/Grid/Skins/")]
		public string SkinsPath
		{
			get
			{
				object o = ViewState["SkinsPath"];
				return (o == null) ? "~/Grid/Skins/" : (string)o;
			}
			set
			{
				ViewState["SkinsPath"] = value;
			}
		}

		/// <summary>
		/// The file system path of an application-relative path: mapped through the request at run
		/// time; at design time under the project folder the designer host gives, else under the
		/// current folder.
		/// </summary>
		public string ResolvePhysicalLocation(string path)
		{
			if (HttpContext.Current != null)
			{
				return HttpContext.Current.Request.MapPath(path);
			}
			string root = Environment.CurrentDirectory;
			IWebApplication webApplication = (Site == null) ? null : (IWebApplication)Site.GetService(typeof(IWebApplication));
			if (webApplication != null)
			{
				root = webApplication.RootProjectItem.PhysicalPath;
			}
			return Path.Combine(root, path.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar));
		}
	}
}

// Stands in for Visual Studio's web project: its folder, which the grid maps application-relative
// paths (its skins) against at design time.
using System.Configuration;
using System.IO;
using System.Web.Configuration;
using System.Web.UI.Design;

namespace DesignHost
{
	/// <summary>
	/// A URL is mapped by stripping its leading ~ and / characters and joining the rest to the
	/// project folder, so "~/Skins/a" gives that folder's Skins/a; each call makes a new item under
	/// the root.
	/// </summary>
	internal class WebApplication : IWebApplication
	{
		private ProjectItem root;

		public WebApplication(string projectFolder)
		{
			root = new ProjectItem(projectFolder, "~/", null);
		}

		public IProjectItem RootProjectItem
		{
			get
			{
				return root;
			}
		}

		public IProjectItem GetProjectItemFromUrl(string appRelativeUrl)
		{
			string path = Path.Combine(root.PhysicalPath, appRelativeUrl.TrimStart('~', '/'));
			return new ProjectItem(path, appRelativeUrl, root);
		}

		public Configuration OpenWebConfiguration(bool isReadOnly)
		{
			WebConfigurationFileMap map = new WebConfigurationFileMap();
			map.VirtualDirectories.Add("/", new VirtualDirectoryMapping(root.PhysicalPath, true));
			return WebConfigurationManager.OpenMappedWebConfiguration(map, "/");
		}

		// The project offers no services of its own.
		public object GetService(System.Type serviceType)
		{
			return null;
		}

		private class ProjectItem : IProjectItem
		{
			private string physicalPath;
			private string appRelativeUrl;
			private IProjectItem parent;

			public ProjectItem(string physicalPath, string appRelativeUrl, IProjectItem parent)
			{
				this.physicalPath = physicalPath;
				this.appRelativeUrl = appRelativeUrl;
				this.parent = parent;
			}

			public string AppRelativeUrl
			{
				get
				{
					return appRelativeUrl;
				}
			}

			public string Name
			{
				get
				{
					return Path.GetFileName(physicalPath.TrimEnd(Path.DirectorySeparatorChar));
				}
			}

			public IProjectItem Parent
			{
				get
				{
					return parent;
				}
			}

			public string PhysicalPath
			{
				get
				{
					return physicalPath;
				}
			}
		}
	}
}

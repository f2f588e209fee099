// Stands in for Visual Studio's template editing frame: the designer host opens one on a templated
// control's designer to put it in template mode. It edits no template content of its own.
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace DesignHost
{
	/// <summary>
	/// Open, Close and Dispose only set the open flag, Resize only stores the size, Save does
	/// nothing, and TemplateStyles gives a new array of nulls, one per template name.
	/// </summary>
	internal class TemplateFrame : ITemplateEditingFrame
	{
		private string name;
		private string[] templateNames;
		private Style controlStyle = new Style();
		private TemplateEditingVerb verb;
		private int initialWidth;
		private int initialHeight;
		private bool isOpen;

		public TemplateFrame(string name, string[] templateNames)
		{
			this.name = name;
			this.templateNames = templateNames;
		}

		public bool IsOpen
		{
			get
			{
				return isOpen;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string[] TemplateNames
		{
			get
			{
				return templateNames;
			}
		}

		public Style ControlStyle
		{
			get
			{
				return controlStyle;
			}
		}

		public Style[] TemplateStyles
		{
			get
			{
				return new Style[templateNames.Length];
			}
		}

		public TemplateEditingVerb Verb
		{
			get
			{
				return verb;
			}
			set
			{
				verb = value;
			}
		}

		public int InitialWidth
		{
			get
			{
				return initialWidth;
			}
			set
			{
				initialWidth = value;
			}
		}

		public int InitialHeight
		{
			get
			{
				return initialHeight;
			}
			set
			{
				initialHeight = value;
			}
		}

		public void Open()
		{
			isOpen = true;
		}

		public void Close(bool saveChanges)
		{
			isOpen = false;
		}

		public void Save()
		{
		}

		public void Resize(int width, int height)
		{
			initialWidth = width;
			initialHeight = height;
		}

		public void UpdateControlName(string newName)
		{
			name = newName;
		}

		public void Dispose()
		{
			isOpen = false;
		}
	}
}

// Stands in for System.Windows.Forms.Design.ComponentEditorPage: Mono's cannot be shown (its
// CreateParams throws NotImplementedException). Only the members the grid's property pages and the
// stand-in ComponentEditorForm use.
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms.Design
{
	public abstract class ComponentEditorPage : Panel
	{
		private IComponentEditorPageSite pageSite;
		private IComponent component;
		private bool commitOnDeactivate;
		private bool loadRequired;
		private Icon icon;

		public bool CommitOnDeactivate
		{
			get
			{
				return commitOnDeactivate;
			}
			set
			{
				commitOnDeactivate = value;
			}
		}

		public Icon Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
			}
		}

		public virtual string Title
		{
			get
			{
				return Text;
			}
		}

		protected IComponent Component
		{
			get
			{
				return component;
			}
		}

		public virtual void SetSite(IComponentEditorPageSite site)
		{
			pageSite = site;
			pageSite.GetControl().Controls.Add(this);
		}

		public virtual void SetComponent(IComponent component)
		{
			this.component = component;
			loadRequired = true;
		}

		// The page loads its component's settings the first time it is shown.
		public virtual void Activate()
		{
			if (loadRequired)
			{
				LoadComponent();
				loadRequired = false;
			}
			Visible = true;
		}

		public virtual void Deactivate()
		{
			Visible = false;
		}

		public virtual void ApplyChanges()
		{
			SaveComponent();
		}

		protected virtual void SetDirty()
		{
			pageSite.SetDirty();
		}

		protected abstract void LoadComponent();

		protected abstract void SaveComponent();
	}
}

// Stands in for System.Windows.Forms.Design.ComponentEditorForm: Mono's ShowForm throws
// NotImplementedException. The titles of the pages on the left, the chosen page on the right, and
// OK, Cancel and Apply; a page saves its changes on Apply and OK, or when left if it commits on
// deactivation.
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms.Design
{
	/// <summary>
	/// Shows the pages in a modal dialog: picking a title in the list box switches the page, and OK
	/// or Apply saves every page marked dirty. Unlike the Windows Forms class, whose page selector
	/// also shows each page's icon and which adds a Help button, this stub lists titles only and
	/// has no Help button.
	/// </summary>
	public class ComponentEditorForm : Form
	{
		private ComponentEditorPage[] pages;
		private PageSite[] sites;
		private ListBox selector;
		private Panel pageHost;
		private Button applyButton;
		private int activePage = -1;

		public ComponentEditorForm(object component, Type[] pageTypes)
		{
			Text = "Properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(612, 484);

			selector = new ListBox();
			selector.Name = "selector";
			selector.Bounds = new Rectangle(8, 8, 120, 432);
			selector.SelectedIndexChanged += new EventHandler(OnSelChangeSelector);
			pageHost = new Panel();
			pageHost.Bounds = new Rectangle(140, 8, 464, 432);
			Button okButton = new Button();
			okButton.Name = "okButton";
			okButton.Text = "OK";
			okButton.Bounds = new Rectangle(364, 452, 76, 24);
			okButton.DialogResult = DialogResult.OK;
			okButton.Click += new EventHandler(OnApply);
			Button cancelButton = new Button();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Cancel";
			cancelButton.Bounds = new Rectangle(446, 452, 76, 24);
			cancelButton.DialogResult = DialogResult.Cancel;
			applyButton = new Button();
			applyButton.Name = "applyButton";
			applyButton.Text = "&Apply";
			applyButton.Bounds = new Rectangle(528, 452, 76, 24);
			applyButton.Enabled = false;
			applyButton.Click += new EventHandler(OnApply);
			Controls.AddRange(new Control[] { selector, pageHost, okButton, cancelButton, applyButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;

			pages = new ComponentEditorPage[pageTypes.Length];
			sites = new PageSite[pageTypes.Length];
			for (int i = 0; i < pageTypes.Length; i++)
			{
				pages[i] = (ComponentEditorPage)Activator.CreateInstance(pageTypes[i]);
				sites[i] = new PageSite(this);
				pages[i].SetSite(sites[i]);
				pages[i].SetComponent((IComponent)component);
				pages[i].Visible = false;
				selector.Items.Add(pages[i].Title);
			}
		}

		public virtual DialogResult ShowForm(IWin32Window owner, int page)
		{
			selector.SelectedIndex = page;
			return ShowDialog(owner);
		}

		protected virtual void OnSelChangeSelector(object source, EventArgs e)
		{
			if (activePage != -1)
			{
				if (pages[activePage].CommitOnDeactivate)
				{
					ApplyPage(activePage);
				}
				pages[activePage].Deactivate();
			}
			activePage = selector.SelectedIndex;
			pages[activePage].Activate();
		}

		private void OnApply(object sender, EventArgs e)
		{
			for (int i = 0; i < pages.Length; i++)
			{
				ApplyPage(i);
			}
			applyButton.Enabled = false;
		}

		private void ApplyPage(int index)
		{
			if (sites[index].Dirty)
			{
				pages[index].ApplyChanges();
				sites[index].Dirty = false;
			}
		}

		private class PageSite : IComponentEditorPageSite
		{
			private ComponentEditorForm form;
			internal bool Dirty;

			internal PageSite(ComponentEditorForm form)
			{
				this.form = form;
			}

			public Control GetControl()
			{
				return form.pageHost;
			}

			public void SetDirty()
			{
				Dirty = true;
				form.applyButton.Enabled = true;
			}
		}
	}
}

// Stands in for System.Windows.Forms.Design.WindowsFormsComponentEditor: Mono's EditComponent shows
// Mono's ComponentEditorForm, whose ShowForm throws NotImplementedException. This one shows the
// stand-in ComponentEditorForm.
using System.ComponentModel;

namespace System.Windows.Forms.Design
{
	public abstract class WindowsFormsComponentEditor : ComponentEditor
	{
		public override bool EditComponent(ITypeDescriptorContext context, object component)
		{
			return EditComponent(context, component, null);
		}

		public virtual bool EditComponent(ITypeDescriptorContext context, object component, IWin32Window owner)
		{
			using (ComponentEditorForm form = new ComponentEditorForm(component, GetComponentEditorPages()))
			{
				return form.ShowForm(owner, GetInitialComponentEditorPageIndex()) == DialogResult.OK;
			}
		}

		protected abstract Type[] GetComponentEditorPages();

		protected virtual int GetInitialComponentEditorPageIndex()
		{
			return 0;
		}
	}
}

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
			Type[] pageTypes = GetComponentEditorPages();
			if (pageTypes == null || pageTypes.Length == 0)
			{
				return false;
			}
			using (ComponentEditorForm form = new ComponentEditorForm(component, pageTypes))
			{
				return form.ShowForm(owner, GetInitialComponentEditorPageIndex()) == DialogResult.OK;
			}
		}

		protected virtual Type[] GetComponentEditorPages()
		{
			return null;
		}

		protected virtual int GetInitialComponentEditorPageIndex()
		{
			return 0;
		}
	}
}

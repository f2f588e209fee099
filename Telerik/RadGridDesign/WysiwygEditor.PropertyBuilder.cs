/*
 * Base component editor that opens the property builder at a chosen page. Before opening, it looks
 * up the component's designer through the site's IDesignerHost. If that designer is a
 * TemplatedControlDesigner in template mode, it shows a message and stops. Otherwise it defers to
 * WindowsFormsComponentEditor.EditComponent. Subclasses pass the starting page index to the
 * constructor.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	internal abstract class PropertyBuilderEditor : WindowsFormsComponentEditor
	{
		/// <summary>
		/// Zero-based index handed back to the base editor to choose which page opens first.
		/// </summary>
		private int initialPage = 0;

		public PropertyBuilderEditor (int initialPage) : base()
		{
			this.initialPage = initialPage;
		}

		public override bool EditComponent (System.ComponentModel.ITypeDescriptorContext context, Object obj, System.Windows.Forms.IWin32Window parent) 
		{
			// Starts false, so a component with no site, no host or no templated designer is
			// always edited.
			bool inTemplateMode = false;

			// The cast throws InvalidCastException if obj is not an IComponent.
			IComponent comp = (IComponent)obj;

			if (comp.Site != null)
			{
				IDesignerHost host = (IDesignerHost)comp.Site.GetService(typeof(IDesignerHost));
				if (host != null)
				{
					IDesigner baseDesigner = host.GetDesigner(comp);

					// The `is` test already rules out null. Only a TemplatedControlDesigner can
					// block editing.
					if (baseDesigner != null && baseDesigner is TemplatedControlDesigner)
					{
						inTemplateMode = ((TemplatedControlDesigner)baseDesigner).InTemplateMode;
					}
				}
			}

			if (inTemplateMode)
			{
				MessageBox.Show("The control does not support property editing while it is in template editing mode.\n" +
					"You must first exit out of template editing before bringing up the Property Builder.", 
					"Property Builder", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Hand, 
					MessageBoxDefaultButton.Button1); 
				// Returning false tells the caller that no change was made to the component.
				return false;
			}
			else
			{
				return base.EditComponent (context, obj, parent);
			}
		}

		protected override int GetInitialComponentEditorPageIndex()
		{
			return this.initialPage;
		}
	}
}

/*
 * Opens the property builder dialog for a grid when the designer asks the component editor to edit
 * it. The grid's designer is looked up through its site, and the editor refuses with a message
 * while that designer is in template editing mode. Otherwise the dialog's result is returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Data.SqlClient;

using EnvDTE;


namespace Telerik.RadGridDesign
{
	internal class GridPropertyBuilderEditor: System.ComponentModel.ComponentEditor
	{
		#region Overrides

		public override bool EditComponent(ITypeDescriptorContext context, object component)
		{
			Telerik.WebControls.RadGrid radGrid = (Telerik.WebControls.RadGrid)component;
			GridDesigner designer = null;
			PropertyBuilderDialog propertyBuilder = null;
			bool res = true;
			
			// The grid needs a site that supplies an IDesignerHost, and that host's designer for
			// the grid must be a GridDesigner.
			IDesignerHost host = (IDesignerHost)radGrid.Site.GetService(typeof(IDesignerHost));
			designer = (GridDesigner) host.GetDesigner(radGrid);

			if(designer.InTemplateMode)
			{
				MessageBox.Show("The control does not support property editing while it is in template editing mode.\n" +
					"You must first exit out of template editing before bringing up the Property Builder.",
					"Property Builder", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			propertyBuilder = new PropertyBuilderDialog();

			try
			{
				// The finally block closes the dialog even when editing throws.
				res = propertyBuilder.EditComponent(radGrid, designer);
			}
			finally
			{
				propertyBuilder.Close();
				propertyBuilder = null;
			}
			return res;
		}

		#endregion
	}

}

/*
 * Shows a design-time drop-down of RadGrid skins, one per subfolder of the grid's resolved
 * SkinsPath, each with a thumbnail. EditValue finds the primary selected component, builds a
 * ListView of skins, preselects the current one and blocks in DropDownControl until the drop-down
 * closes. A click on an item sets the component's Skin property right away, using the component
 * field that EditValue stored first.
 */
#define DEBUG

namespace Telerik.RadGridDesign
{
	using System;
	using System.Reflection;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Design;
	using Telerik.WebControls;
	
	public class GridSkinEditor : UITypeEditor
	{		
		internal System.Windows.Forms.Design.IWindowsFormsEditorService editorService;		
		/// <summary>
		/// Set in each EditValue call and read by ListView1_Click to know which grid to change.
		/// </summary>
		internal System.ComponentModel.IComponent component;
		
		public GridSkinEditor()
		{		
		}
				
		private ITypeDescriptorContext context;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{			
			this.context = context;

			component = GetComponent(provider);
			
			editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			
			string skins = ((RadGrid)component).ResolvePhysicalLocation(((RadGrid)component).SkinsPath);
			// Trailing slashes are removed before the existence check; if the folder is absent,
			// the drop-down is never shown.
			skins = skins.TrimEnd("/".ToCharArray());
			if (!System.IO.Directory.Exists(skins)) return base.EditValue (context, provider, value);
			string[] skinDirs = System.IO.Directory.GetDirectories(skins);
			
			ListView dVals = new ListView();			
			dVals.Size = new Size(300,450);
			dVals.MultiSelect = false;
			dVals.BorderStyle = BorderStyle.None;

			ImageList iList = new ImageList();
			iList.ImageSize = new Size (211,122);
			dVals.LargeImageList = iList;

			dVals.HotTracking = true;
			dVals.Click += new EventHandler(ListView1_Click);
			foreach (string skinDir in skinDirs)
			{
				string name = System.IO.Path.GetFileName(skinDir);
				PictureBox pb = new PictureBox();
				pb.Size = new Size (211, 122);
				// The thumbnail path is the folder plus its own name and .gif, for example
				// skins\Blue gives skins\Blue\Blue.gif.
				pb.Load(System.IO.Path.Combine(skinDir, name + ".gif"));

				// The folder name serves as item key, item text and image key, so the ListView matches
				// items to pictures and to the current skin by name.
				iList.Images.Add(name, pb.Image);
				dVals.Items.Add (name, name, name);
			}

			// DropDownControl blocks until the drop-down closes, so the current skin is selected
			// before it opens.
			if (dVals.Items[((RadGrid)component).Skin] != null)
			{
				dVals.Items[((RadGrid)component).Skin].Selected = true;
			}									
			editorService.DropDownControl(dVals);										
			dVals.Dispose();
			iList.Dispose();
						
			// The returned value is the base result; the skin change itself happens in
			// ListView1_Click.
			return base.EditValue (context, provider, value);
		}	
	

		private void ListView1_Click(object sender, System.EventArgs e) 
		{
			if (((ListView)sender).SelectedItems.Count > 0)
			{
				// Writes the clicked item's text, which is the skin folder name, through the
				// RadGrid property descriptor.
				TypeDescriptor.GetProperties(typeof(RadGrid))["Skin"].SetValue(component, ((ListView)sender).SelectedItems[0].Text);
			}
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{		
			// DropDown style tells the property grid to show an arrow that calls EditValue.
			return UITypeEditorEditStyle.DropDown; 			
		}
		
		internal static IComponent GetComponent(IServiceProvider serviceProvider) 
		{
			ISelectionService iSelectionService = (ISelectionService)serviceProvider.GetService(typeof(ISelectionService));
			// The result is cast to RadGrid in EditValue, so the primary selection is expected to
			// be a grid.
			return(IComponent)iSelectionService.PrimarySelection;			
		}

	}    


	
}

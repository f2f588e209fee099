/*
 * A design-time drop-down editor for a control property. It reads the JavaScript blocks of the
 * page open in the HTML designer and lists every parameterless function found there, under an "Add
 * new … event handler" entry, then returns the chosen function name as the property value.
 * EditValue fills and shows the list. The selection handler, which shares the document, component1
 * and functionName fields with it, either keeps an existing name or appends a stub function to the
 * first JavaScript block in head. The stub's parameter list comes from the
 * RadClientSideEventParametersAttribute on the edited property.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using mshtml;
using System.Windows.Forms.Design;
using System.Security;
using System.Windows.Forms;
using ListBox = System.Windows.Forms.ListBox;
using BorderStyle = System.Windows.Forms.BorderStyle;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.CodeDom.Compiler;

namespace Telerik.RadGridDesign
{
	public class RadClientSideEventsEditor:UITypeEditor
	{
		internal IHTMLDocument3 document;
		internal IWindowsFormsEditorService editorService;
		internal IComponent component1;
		internal string functionName = "";
		ITypeDescriptorContext context;
		public RadClientSideEventsEditor()
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			this.context = context;
			editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			ListBox controlsList = new ListBox();
			
			controlsList.BorderStyle = BorderStyle.None;
			
			string propertyName = context.PropertyDescriptor.DisplayName;
			
			// The entry's Value is the property's display name, so picking it produces a function
			// named ID_DisplayName: a control "RadGrid1" and a property "OnRowClick" give
			// "RadGrid1_OnRowClick".
			RadClientSideEventItem addItem = new RadClientSideEventItem(String.Format("Add new {0} event handler",propertyName),propertyName);
			controlsList.Items.Add(addItem);
			
			IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
			component1 = GetComponent(provider);			
			// The designer's design-time element gives access to the page document being edited,
			// which is kept in a field for the selection handler to write into.
			HtmlControlDesigner designer = (HtmlControlDesigner)host.GetDesigner(component1);
			IHTMLElement element = (IHTMLElement)designer.Behavior.DesignTimeElement;
			document = (IHTMLDocument3)element.document;
			
			// Scripts anywhere in the document are scanned, not only those in head; a script whose
			// type is null is skipped even if its language attribute says javascript.
			IHTMLElementCollection scripts = document.getElementsByTagName("script");
			foreach(IHTMLScriptElement script in scripts)
			{		
				if (script.type != null)
				{
					if (script.type.ToLower() == "text/javascript" || ((IHTMLElement)script).getAttribute("language", 0).ToString().ToLower() == "javascript")
					{
						InsertFunctions(script.text, controlsList);
					}
				}
			}
			
			controlsList.SelectedIndexChanged += new EventHandler(this.controlsList_SelectedIndexChanged);
			// DropDownControl returns once the selection handler calls CloseDropDown, so
			// functionName has been set or left empty by the time the return below runs.
			editorService.DropDownControl(controlsList);
			return functionName != "" ? (object)functionName : base.EditValue(context,provider,value); 
		}

		private void controlsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (document != null)
			{
				//get the head element
				IHTMLElement head = document.getElementsByTagName("head").item(null,0) as IHTMLElement;
				IHTMLScriptElement scriptBlock = GetScriptBlock(document);
				if (scriptBlock != null)
				{		
					// The name is built as ID + "_" + the selected item's Value and is first used
					// only for the duplicate check against the listed items.
					functionName = (((component1 as WebControl).ID) + "_" + (((sender as ListBox).SelectedItem as RadClientSideEventItem).Value).ToString());
					
					RadClientSideEventItem temp = new RadClientSideEventItem(functionName,null);
					
					// Contains relies on RadClientSideEventItem.Equals, which compares Text only,
					// so the temporary item with a null Value matches any listed function of that
					// name; on a match the name is cleared and EditValue falls back to the base
					// value.
					if ((sender as ListBox).Items.Contains(temp))
					{
						System.Windows.Forms.MessageBox.Show(String.Format("Method {0} already exists!", functionName));
						functionName = "";
					}
					else
					{
						//Check if an item from the dropdown was selected or the "Add new" template				
						if (((sender as ListBox).SelectedItem as RadClientSideEventItem).Text.IndexOf("Add new") != -1)
						{
							//Get the parameters from the PropertyDescriptor
							Attribute attrib = this.context.PropertyDescriptor.Attributes[typeof(RadClientSideEventParametersAttribute)];

							RadClientSideEventParametersAttribute rpa = (RadClientSideEventParametersAttribute)attrib;
							// The stub is appended to the text of the chosen script block, with
							// the attribute's parameter string placed verbatim inside the
							// parentheses.
							scriptBlock.text +=
								"\r\n\t\tfunction " + functionName + "(" + rpa.Parameters + ")\r\n\t\t{\r\n\t\t\t\r\n\t\t}\r\n";						
						}
						//An item from the dropdown was selected
						else
						{						
							// For an existing function the composed name is discarded and the
							// function's own name becomes the property value.
							functionName = ((sender as ListBox).SelectedItem as RadClientSideEventItem).Text;
						}
					}
				}
			}		
			if (editorService != null) 
			{
				editorService.CloseDropDown();
			}
			
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		
		/// <summary>
		/// The primary selection in the designer is taken as the component whose property is being
		/// edited.
		/// </summary>
		internal static IComponent GetComponent(IServiceProvider serviceProvider)
		{
			ISelectionService selService = (ISelectionService)serviceProvider.GetService(typeof(ISelectionService));			
			return (IComponent)selService.PrimarySelection;
		}
		
		/// <summary>
		/// Returns the first JavaScript script element inside the first head element, creating and
		/// appending an empty text/javascript block when head has none; returns null when the
		/// document has no head.
		/// </summary>
		internal static IHTMLScriptElement GetScriptBlock(IHTMLDocument3 document)
		{
			
			IHTMLElementCollection all = document.getElementsByTagName("head");
			IHTMLScriptElement firstScriptBlock = null;
			//first check if we have a head element
			if (all != null)
			{
				if (all.length > 0)
				{
					IHTMLHeadElement head = all.item(0,0) as IHTMLHeadElement;
					if (head != null)
					{
						//Get all <script> elements in <head>				
						IHTMLElementCollection scripts = (((IHTMLElement2)head).getElementsByTagName("script"));
						
						
						//Iterate through the scripts to find the first one with a js type
						IHTMLScriptElement bestFit = null;

						foreach(IHTMLScriptElement script in scripts)
						{			
							if (script.type != null)
							{
								if (script.type.ToLower() == "text/javascript" || ((IHTMLElement)script).getAttribute("language", 0).ToString().ToLower() == "javascript")
								{
									if (bestFit == null)
									{
										bestFit = script;
										break;
									}
								}
							}
						}

						if (bestFit != null)
						{
							firstScriptBlock = bestFit;
						}
						else
						{
							IHTMLDocument2 iDoc2=(IHTMLDocument2)document;


							IHTMLScriptElement newScriptBlock = iDoc2.createElement("script") as IHTMLScriptElement;
							newScriptBlock.type = "text/javascript";

							// appendChild is invoked late-bound through reflection on the head
							// object rather than through a typed interface call.
							head.GetType().InvokeMember("appendChild" , (System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance), null, head, new object[] { newScriptBlock });									
							
							firstScriptBlock = newScriptBlock;
						}
					}
				}
			}
			return firstScriptBlock;		
		}
		
		/// <summary>
		/// Adds one list item per match, using the function name as both Text and Value.
		/// </summary>
		internal void InsertFunctions(string script, ListBox listBox)
		{
			if (script == null || script == String.Empty)
			{
				return;
			}
			
			//Insert only functions that have no parameters			
			string pattern = @"function\s*(?<name>[^(]+)\s*\(\)";
			Regex regex = new Regex(pattern);
			Match m = regex.Match(script);
				
			while (m.Success)
			{
				//Insert a new control						
				if (m.Groups["name"] != null)
				{
					string controlName = m.Groups["name"].Value;						
					RadClientSideEventItem item = new RadClientSideEventItem(controlName,controlName);
					listBox.Items.Add(item);						
					m = m.NextMatch();
				}						
			}				
		}
	}
	

	/// <summary>
	/// Equality and hash code use only Text, so two items with the same display text count as equal
	/// whatever their Value.
	/// </summary>
	internal class RadClientSideEventItem
	{
		private string _text;//what is displayed in the list
		private object _value;

		public RadClientSideEventItem(string text, object value)
		{
			_text = text;
			_value = value;
		}
		
		public override string ToString()
		{
			return _text;
		}

		public override bool Equals(object obj)
		{
			if (obj is RadClientSideEventItem)
				return (obj as RadClientSideEventItem).Text == this.Text;
			return base.Equals (obj);
		}


		
		public override int GetHashCode()
		{
			return this.Text.GetHashCode();
		}
		
		public string Text
		{
			get
			{
				return _text;
			}
		}

		public object Value
		{
			get
			{
				return _value;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct 
		| AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property 
		| AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter 
		| AttributeTargets.Delegate | AttributeTargets.ReturnValue, 
		 Inherited = true, AllowMultiple = false)]
	public class RadClientSideEventParametersAttribute : Attribute
	{
		/// <summary>
		/// The text placed between the parentheses of a generated stub, for example "sender, args".
		/// </summary>
		string parameters = "";
		public RadClientSideEventParametersAttribute(string parameters)
		{
			this.parameters = parameters;
		}

		public string Parameters
		{
			get
			{
				return parameters;
			}
		}
	}
}

// Stands in for System.Web.UI.Design.TemplatedControlDesigner: Mono's constructor (through
// ControlDesigner's) and its EnterTemplateMode throw NotImplementedException. Only template mode,
// as the grid's editors read it and a designer host enters it.
using System.ComponentModel.Design;

namespace System.Web.UI.Design
{
	public abstract class TemplatedControlDesigner : ComponentDesigner
	{
		private ITemplateEditingFrame activeTemplateFrame;

		public bool InTemplateMode
		{
			get
			{
				return activeTemplateFrame != null;
			}
		}

		public void EnterTemplateMode(ITemplateEditingFrame newTemplateEditingFrame)
		{
			activeTemplateFrame = newTemplateEditingFrame;
			activeTemplateFrame.Open();
		}
	}
}

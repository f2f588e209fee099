// Stands in for Visual Studio's selection service: the components chosen on the design surface,
// the first of them the primary selection. Every selection replaces the last one.
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace DesignHost
{
	internal class SelectionService : ISelectionService
	{
		private ArrayList selection = new ArrayList();

		public event EventHandler SelectionChanging;
		public event EventHandler SelectionChanged;

		public object PrimarySelection
		{
			get
			{
				return (selection.Count == 0) ? null : selection[0];
			}
		}

		public int SelectionCount
		{
			get
			{
				return selection.Count;
			}
		}

		public bool GetComponentSelected(object component)
		{
			return selection.Contains(component);
		}

		public ICollection GetSelectedComponents()
		{
			return selection.ToArray();
		}

		public void SetSelectedComponents(ICollection components)
		{
			SetSelectedComponents(components, SelectionTypes.Replace);
		}

		public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
		{
			if (SelectionChanging != null)
			{
				SelectionChanging(this, EventArgs.Empty);
			}
			selection = new ArrayList(components);
			if (SelectionChanged != null)
			{
				SelectionChanged(this, EventArgs.Empty);
			}
		}
	}
}

using System.Collections;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// The grid's designer. Its DataSource is the name of the design-time data source, kept as the
	/// grid's DataSource data binding.
	/// </summary>
	internal class GridDesigner : TemplatedControlDesigner
	{
		public string DataSource
		{
			get
			{
				DataBinding binding = ((IDataBindingsAccessor)Component).DataBindings["DataSource"];
				return (binding == null) ? string.Empty : binding.Expression;
			}
			set
			{
				DataBindingCollection bindings = ((IDataBindingsAccessor)Component).DataBindings;
				if (string.IsNullOrEmpty(value))
				{
					bindings.Remove("DataSource");
				}
				else
				{
					bindings.Add(new DataBinding("DataSource", typeof(IEnumerable), value));
				}
				OnDataSourceChanged();
			}
		}

		// Tells the designer host that the grid's data settings changed.
		public void OnDataSourceChanged()
		{
			IComponentChangeService changes = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (changes != null)
			{
				changes.OnComponentChanged(Component, null, null, null);
			}
		}
	}
}

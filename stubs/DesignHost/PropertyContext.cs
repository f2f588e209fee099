// Stands in for the context Visual Studio's property grid gives an editor: the component edited,
// the property (none for a component editor) and the designer host's services.
using System;
using System.ComponentModel;

namespace DesignHost
{
	internal class PropertyContext : ITypeDescriptorContext
	{
		private DesignerHost host;
		private object instance;
		private PropertyDescriptor property;

		public PropertyContext(DesignerHost host, object instance, PropertyDescriptor property)
		{
			this.host = host;
			this.instance = instance;
			this.property = property;
		}

		public IContainer Container
		{
			get
			{
				return host;
			}
		}

		public object Instance
		{
			get
			{
				return instance;
			}
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return property;
			}
		}

		// The host keeps no undo and no checked-out files, so every change may go ahead.
		public bool OnComponentChanging()
		{
			return true;
		}

		public void OnComponentChanged()
		{
		}

		public object GetService(Type serviceType)
		{
			return ((IServiceProvider)host).GetService(serviceType);
		}
	}
}

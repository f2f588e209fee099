// Stands in for Visual Studio's designer host: the container the grid is sited in, giving each
// component the designer its [Designer] attribute names, and the services the grid's editors ask for.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Windows.Forms.Design;

namespace DesignHost
{
	internal class DesignerHost : Container, IDesignerHost
	{
		private ServiceContainer services = new ServiceContainer();
		private Hashtable designers = new Hashtable();
		private Stack transactions = new Stack();

		/// <summary>
		/// Activated, Deactivated and LoadComplete are declared but never raised here, whereas a
		/// Visual Studio host raises LoadComplete after it loads a document.
		/// </summary>
		public event EventHandler Activated;
		public event EventHandler Deactivated;
		public event EventHandler LoadComplete;
		public event DesignerTransactionCloseEventHandler TransactionClosed;
		public event DesignerTransactionCloseEventHandler TransactionClosing;
		public event EventHandler TransactionOpened;
		public event EventHandler TransactionOpening;

		/// <summary>
		/// Only these five services are registered, so anything else a designer asks for, such as
		/// IComponentChangeService, which a Visual Studio host provides, comes back null.
		/// </summary>
		public DesignerHost(string projectFolder)
		{
			services.AddService(typeof(IDesignerHost), this);
			services.AddService(typeof(IContainer), this);
			services.AddService(typeof(ISelectionService), new SelectionService());
			services.AddService(typeof(IWindowsFormsEditorService), new EditorService());
			services.AddService(typeof(IWebApplication), new WebApplication(projectFolder));
		}

		public override void Add(IComponent component, string name)
		{
			base.Add(component, name);
			IDesigner designer = TypeDescriptor.CreateDesigner(component, typeof(IDesigner));
			if (designer != null)
			{
				designer.Initialize(component);
				designers[component] = designer;
			}
		}

		public override void Remove(IComponent component)
		{
			IDesigner designer = (IDesigner)designers[component];
			if (designer != null)
			{
				designers.Remove(component);
				designer.Dispose();
			}
			base.Remove(component);
		}

		protected override ISite CreateSite(IComponent component, string name)
		{
			return new HostSite(this, component, name);
		}

		protected override object GetService(Type service)
		{
			return services.GetService(service);
		}

		object IServiceProvider.GetService(Type service)
		{
			return GetService(service);
		}

		#region IDesignerHost

		public IContainer Container
		{
			get
			{
				return this;
			}
		}

		public bool InTransaction
		{
			get
			{
				return transactions.Count > 0;
			}
		}

		// The host loads nothing: its components are added by the program.
		public bool Loading
		{
			get
			{
				return false;
			}
		}

		// The first component sited is the root, as a designer loader adds the document first.
		public IComponent RootComponent
		{
			get
			{
				return (Components.Count == 0) ? null : Components[0];
			}
		}

		public string RootComponentClassName
		{
			get
			{
				return (RootComponent == null) ? null : RootComponent.GetType().FullName;
			}
		}

		public string TransactionDescription
		{
			get
			{
				return InTransaction ? (string)transactions.Peek() : null;
			}
		}

		// The host has no window to activate.
		public void Activate()
		{
		}

		public IComponent CreateComponent(Type componentClass)
		{
			return CreateComponent(componentClass, null);
		}

		public IComponent CreateComponent(Type componentClass, string name)
		{
			IComponent component = (IComponent)Activator.CreateInstance(componentClass);
			Add(component, name);
			return component;
		}

		public DesignerTransaction CreateTransaction()
		{
			return CreateTransaction(null);
		}

		public DesignerTransaction CreateTransaction(string description)
		{
			if (TransactionOpening != null)
			{
				TransactionOpening(this, EventArgs.Empty);
			}
			transactions.Push(description);
			if (TransactionOpened != null)
			{
				TransactionOpened(this, EventArgs.Empty);
			}
			return new HostTransaction(this, description);
		}

		public void DestroyComponent(IComponent component)
		{
			Remove(component);
			component.Dispose();
		}

		public IDesigner GetDesigner(IComponent component)
		{
			return (IDesigner)designers[component];
		}

		/// <summary>
		/// Type.GetType finds a name with no assembly only in the calling assembly and mscorlib,
		/// whereas a Visual Studio host resolves names across the project's references.
		/// </summary>
		public Type GetType(string typeName)
		{
			return Type.GetType(typeName);
		}

		public void AddService(Type serviceType, object serviceInstance)
		{
			services.AddService(serviceType, serviceInstance);
		}

		public void AddService(Type serviceType, object serviceInstance, bool promote)
		{
			services.AddService(serviceType, serviceInstance, promote);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			services.AddService(serviceType, callback);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			services.AddService(serviceType, callback, promote);
		}

		public void RemoveService(Type serviceType)
		{
			services.RemoveService(serviceType);
		}

		public void RemoveService(Type serviceType, bool promote)
		{
			services.RemoveService(serviceType, promote);
		}

		#endregion

		private void CloseTransaction(bool commit)
		{
			DesignerTransactionCloseEventArgs e = new DesignerTransactionCloseEventArgs(commit, transactions.Count == 1);
			if (TransactionClosing != null)
			{
				TransactionClosing(this, e);
			}
			transactions.Pop();
			if (TransactionClosed != null)
			{
				TransactionClosed(this, e);
			}
		}

		private class HostTransaction : DesignerTransaction
		{
			private DesignerHost host;

			public HostTransaction(DesignerHost host, string description) : base(description)
			{
				this.host = host;
			}

			protected override void OnCommit()
			{
				host.CloseTransaction(true);
			}

			protected override void OnCancel()
			{
				host.CloseTransaction(false);
			}
		}

		private class HostSite : ISite
		{
			private DesignerHost host;
			private IComponent component;
			private string name;

			public HostSite(DesignerHost host, IComponent component, string name)
			{
				this.host = host;
				this.component = component;
				this.name = name;
			}

			public IComponent Component
			{
				get
				{
					return component;
				}
			}

			public IContainer Container
			{
				get
				{
					return host;
				}
			}

			public bool DesignMode
			{
				get
				{
					return true;
				}
			}

			public string Name
			{
				get
				{
					return name;
				}
				// Renaming only stores the new name, with no uniqueness check and no rename
				// notification, both of which a Visual Studio host gives.
				set
				{
					name = value;
				}
			}

			public object GetService(Type serviceType)
			{
				return host.GetService(serviceType);
			}
		}
	}
}

namespace AJAXEnabledWebApplication1.My
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Provides access to the <see cref="global::Microsoft.VisualBasic.ApplicationServices.User"/>,
    /// <see cref="MyApplication"/>, <see cref="MyComputer"/>, <see cref="MyProject.MyWebServices"/> members exposed to 
    /// the My object in Visual Basic.
    /// </summary>
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    internal sealed class MyProject
    {
        /// <summary>
        /// Static object used for lock/synchronization for Computer object
        /// </summary>
        private readonly static MyProject.ThreadSafeObjectProvider<MyComputer>
            m_ComputerObjectProvider = new MyProject.ThreadSafeObjectProvider<MyComputer>();

        /// <summary>
        /// Static object used for lock/synchronization for Application object
        /// </summary>
        private readonly static MyProject.ThreadSafeObjectProvider<MyApplication>
            m_AppObjectProvider = new MyProject.ThreadSafeObjectProvider<MyApplication>();

        /// <summary>
        /// Static object used for lock/synchronization for User object
        /// </summary>
        private readonly static MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>
            m_UserObjectProvider = new MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();

        /// <summary>
        /// Static object used for lock/synchronization for MyWebServices object
        /// </summary>
        private readonly static MyProject.ThreadSafeObjectProvider<MyWebServices>
            m_MyWebServicesObjectProvider = new MyProject.ThreadSafeObjectProvider<MyWebServices>();

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        internal static MyComputer Computer
        {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get
            {
                return MyProject.m_ComputerObjectProvider.GetInstance;
            }
        }
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        internal static MyApplication Application
        {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get
            {
                return MyProject.m_AppObjectProvider.GetInstance;
            }
        }
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
        internal static global::Microsoft.VisualBasic.ApplicationServices.User User
        {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get
            {
                return MyProject.m_UserObjectProvider.GetInstance;
            }
        }

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
        internal static MyWebServices WebServices
        {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get
            {
                return MyProject.m_MyWebServicesObjectProvider.GetInstance;
            }
        }
        
        /// <summary>
        /// Provides access to the properties and methods of the XmlWebServices 
        /// class that is related directly to the namespace of his project.  For example:
        /// Dim instance as New MyProject.WebServices.Service1
        /// </summary>
        [global::Microsoft.VisualBasic.MyGroupCollection("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        internal sealed class MyWebServices
        {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override bool Equals(object o)
            {
                return base.Equals(global::System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(o));
            }

            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal new System.Type GetType()
            {
                return typeof(MyWebServices);
            }

            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override string ToString()
            {
                return base.ToString();
            }

            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private static T Create__Instance__<T>(T instance) where T : new()
            {
                return instance == null ? new T() : instance;
            }

            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private void Dispose__Instance__<T>(ref T instance) 
            {
                instance = default(T);
            }

            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public MyWebServices()
            {
            }
        }


        /// <summary>
        /// Provides access to a class in a thread safe way.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
        internal sealed class ThreadSafeObjectProvider<T> where T : new()
        {
            readonly global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T>
                m_Context = new global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T>();

            internal T GetInstance
            {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get
                {
                    var Instance = m_Context.Value;
                    if (Instance == null)
                    {
                        Instance = new T();
                        m_Context.Value = Instance;
                    }
                    return Instance;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public ThreadSafeObjectProvider()
            {
            }
        }
    }
}

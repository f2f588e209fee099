namespace AJAXEnabledWebApplication1.My
{
    /// <summary>
    /// Provides access to the <see cref="global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase"/> members
    /// exposed to the "My.Application" object in Visual Basic.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase
    {
        /// <summary>
        /// Instantiates a new application object.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MyApplication()
        {
        }
    }
}

#pragma warning disable CS1591

namespace PellaRen.My {
    
    
    /// <summary>
    /// Gives access to the My objects that the program uses: the application and the computer.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    internal static class MyProject
    {
        private static readonly global::System.Lazy<MyComputer> m_ComputerObjectProvider = new global::System.Lazy<MyComputer>(() => new MyComputer());
        private static readonly global::System.Lazy<MyApplication> m_AppObjectProvider = new global::System.Lazy<MyApplication>(() => new MyApplication());

        internal static MyComputer Computer
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get { return m_ComputerObjectProvider.Value; }
        }

        internal static MyApplication Application
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get { return m_AppObjectProvider.Value; }
        }
    }
}

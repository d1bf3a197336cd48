namespace EvmeRa.WPF.Properties
{
    /// <summary>The program's resources: dynamic_map is the map page (dynamic_map.html).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("EvmeRa.WPF.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string dynamic_map => ResourceManager.GetString("dynamic_map");
    }
}

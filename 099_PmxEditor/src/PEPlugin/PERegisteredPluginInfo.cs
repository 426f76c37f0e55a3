using System;

namespace PEPlugin
{
    /// <summary>
    /// Description of a registered plugin as other plugins get it: name, version, description,
    /// menu option, assembly and class.
    /// </summary>
    internal class PERegisteredPluginInfo
    {
        public PERegisteredPluginInfo()
        {
        }

        public PERegisteredPluginInfo(IPEPlugin module, string asmPath, string className)
        {
            Name = module.Name;
            Version = module.Version;
            Description = module.Description;
            Option = module.Option;
            AssemblyPath = asmPath;
            ClassName = className;
        }

        public string Name { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public IPEPluginOption Option { get; set; }
        public string AssemblyPath { get; set; }
        public string ClassName { get; set; }
    }
}

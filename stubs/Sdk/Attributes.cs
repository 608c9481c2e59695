// Stand-in for the host's plug-in SDK: the attributes the host reads off a plug-in; here they only mark.
using System;

namespace XHEPluginsCommon.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class WorkClassAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CodeGenerationAttribute : Attribute
    {
        public CodeGenerationAttribute(string category, string name, string text, bool option1, bool option2) { }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class FilePathAttribute : Attribute
    {
        public FilePathAttribute(string filter, bool isFolder, bool mustExist) { }
    }

    public class LocalizedPluginDisplayNameAttribute : Attribute
    {
        public LocalizedPluginDisplayNameAttribute(string resourceName, Type resourceType) { }
    }

    public class LocalizedCategoryAttribute : Attribute
    {
        public LocalizedCategoryAttribute(string resourceName, Type resourceType) { }
    }

    public class LocalizedDisplayNameAttribute : Attribute
    {
        public LocalizedDisplayNameAttribute(string resourceName, Type resourceType) { }
    }

    public class LocalizedDescriptionAttribute : Attribute
    {
        public LocalizedDescriptionAttribute(string resourceName, Type resourceType) { }
    }
}

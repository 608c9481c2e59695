// Stand-in for the host's plug-in SDK: where the host keeps its plug-ins.
namespace XHEPluginsCommon.Installation
{
    public static class PluginInstall
    {
        /// <summary>
        /// The host's plugins folder; each plug-in has a folder of its own in it.
        /// </summary>
        public static string FullPluginsPath { get; set; }
    }
}

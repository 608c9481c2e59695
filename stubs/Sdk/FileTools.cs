// Stand-in for the host's plug-in SDK: resolves a script's file path.
using System.IO;
using System.Threading.Tasks;
using XHEPluginsCommon.Attributes;

namespace XHE.Plugin.Tools
{
    public static class FileTools
    {
        /// <summary>
        /// A relative path is taken from the script folder that the connection reports; a rooted
        /// path and null are returned as they are.
        /// </summary>
        public static Task<string> GetFullPathFromScriptFolder(string path, IConnector connector, FilePathAttribute attribute)
        {
            if (path == null || Path.IsPathRooted(path))
            {
                return Task.FromResult(path);
            }
            return Task.FromResult(Path.Combine(connector.GetScriptFolder(), path));
        }
    }
}

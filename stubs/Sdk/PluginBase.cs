// Stand-in for the host's plug-in SDK: the base class of a plug-in that the host loads through MEF.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Resources;
using System.Threading.Tasks;
using XHEPluginsCommon.ForTests;

namespace XHE.Plugin
{
    public abstract class PluginBase
    {
        /// <summary>
        /// The connection to the host, set by the host before it runs a command.
        /// </summary>
        public static IConnector _Connector;

        protected PluginBase(ResourceManager resourceManager, TestContentItem[] testContentItems) { }

        public abstract string GetFullName(string language);

        public abstract ICollection<PluginCommandInfo> Commands { get; }

        public abstract int PluginContentFlags { get; }

        public abstract object CreateControl();

        public abstract Size GetControlDialogSize();

        public abstract Size GetMinimalControlDialogSize();

        public abstract Task<string> RunCommand(string command, NameValueCollection args);

        /// <summary>
        /// The host's test set-up; this stand-in has no test content to lay out.
        /// </summary>
        protected Task InitTest()
        {
            return Task.CompletedTask;
        }
    }

    public class PluginCommandInfo
    {
        public PluginCommandInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// What the plug-in asks of the host.
    /// </summary>
    public interface IConnector
    {
        void AddErrorToDebugPane(string message);

        /// <summary>
        /// The host's main window (a Windows Forms form), or null when it has none.
        /// </summary>
        object GetMainForm();

        string GetScriptFolder();
    }
}

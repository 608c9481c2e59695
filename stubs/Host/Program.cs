// Stand-in for the host program: it does the host's part and no more. It composes the plug-in
// through MEF from its plugins folder, connects it, and runs one script command:
//   mono PluginHost.exe COMMAND [name=value ...]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using XHE.Plugin;
using XHEPluginsCommon.Installation;

namespace PluginHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: PluginHost.exe COMMAND [name=value ...]");
                return 2;
            }

            PluginInstall.FullPluginsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");

            // Mono has no WPF and no workflow runtime, so the views and activities do not load, and
            // other types name WPF in their members: the exported types that do load are catalogued.
            var types = new List<Type>();
            foreach (var file in Directory.GetFiles(Path.Combine(PluginInstall.FullPluginsPath, "Plgn_SETTINGSEDITOR_Object"), "*.dll"))
            {
                try
                {
                    types.AddRange(Assembly.LoadFrom(file).GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types.AddRange(ex.Types.Where(t => t != null));
                }
            }
            var plugin = new CompositionContainer(new TypeCatalog(types.Where(t => t.IsDefined(typeof(ExportAttribute), false)))).GetExportedValue<PluginBase>();

            PluginBase._Connector = new ConsoleConnector();
            var commandArgs = new NameValueCollection();
            foreach (var pair in args.Skip(1))
            {
                int split = pair.IndexOf('=');
                commandArgs.Add(split < 0 ? pair : pair.Substring(0, split), split < 0 ? "" : pair.Substring(split + 1));
            }
            Console.WriteLine(plugin.RunCommand(args[0], commandArgs).Result);
            return 0;
        }

        private class ConsoleConnector : IConnector
        {
            public void AddErrorToDebugPane(string message)
            {
                Console.Error.WriteLine(message);
            }

            public object GetMainForm()
            {
                return null;
            }

            public string GetScriptFolder()
            {
                return Environment.CurrentDirectory;
            }
        }
    }
}

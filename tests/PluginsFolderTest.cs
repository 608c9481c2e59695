using System;
using System.IO;
using XHEPluginsCommon.Installation;

namespace SettingsEditor.Tests
{
    /// <summary>
    /// Gives each test a plugins folder of its own that holds a copy of the settings file the
    /// build ships.
    /// </summary>
    public abstract class PluginsFolderTest : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected PluginsFolderTest()
        {
            var resources = Path.Combine(folder, "Plgn_SETTINGSEDITOR_Object", "Resources");
            Directory.CreateDirectory(resources);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "settingsEditor.json"), Path.Combine(resources, "settingsEditor.json"));
            PluginInstall.FullPluginsPath = folder;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}

/*
 * Runs the plug-in's script commands through RunCommand with a NameValueCollection, as the host
 * passes them, against PluginsFolderTest's temporary plugins folder. RecordingConnector plays the
 * host's part: it reports the test folder as the script folder, gives no main form and collects
 * errors so that tests can count them. The assembly attribute turns off parallel tests because
 * PluginBase._Connector and PluginInstall.FullPluginsPath are static and every test overwrites
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using XHE.Plugin;
using Xunit;
using Plugin = Plgn_SettingsEditor_Object.Plgn_SettingsEditor_Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SettingsEditor.Tests
{
    /// <summary>
    /// Runs the script commands as the host does.
    /// </summary>
    public class ScriptCommandTests : PluginsFolderTest
    {
        /// <summary>
        /// The template has IsDontAskAgain set and stored LastInputData, so set_settings returns
        /// those answers without asking.
        /// </summary>
        private const string DontAskTemplate = "{\"Name\":\"Demo\",\"IsDontAskAgain\":true,\"LastInputData\":{\"IsSettingsInput\":true,\"City\":\"Oslo\"}}";

        private readonly RecordingConnector connector = new RecordingConnector();
        private readonly Plugin plugin = new Plugin();

        public ScriptCommandTests()
        {
            connector.ScriptFolder = folder;
            // xUnit builds a new instance for each test, so every test reports its errors into a
            // list of its own.
            PluginBase._Connector = connector;
        }

        private string Run(string command, string name, string value)
        {
            // Blocking on Result means a faulted task surfaces here wrapped in AggregateException.
            return plugin.RunCommand(command, new NameValueCollection { { name, value } }).Result;
        }

        [Fact]
        public void AddSettingFromJsonStoresTemplateThatIsExistFinds()
        {
            // Commands answer with the strings "true" and "false", not with typed values.
            Assert.Equal("true", Run("add_setting_from_json", "json", "{\"Name\":\"Demo\",\"Items\":[{\"Id\":1,\"SettingsControl\":\"CheckBox\",\"PropertyName\":\"Agree\"}]}"));

            Assert.Equal("true", Run("is_exist", "settings_name", "Demo"));
            // An unknown name answers "false" and, as the next assert shows, reports no error.
            Assert.Equal("false", Run("is_exist", "settings_name", "Other"));
            Assert.Empty(connector.Errors);
        }

        [Fact]
        public void AddSettingFromFileResolvesRelativePathAgainstScriptFolder()
        {
            File.WriteAllText(Path.Combine(folder, "template.json"), "{\"Name\":\"FromFile\"}");

            // The relative path resolves against the connector's script folder, which is the test
            // folder the file was written to.
            Assert.Equal("true", Run("add_setting_from_file", "path", "template.json"));
            Assert.Equal("true", Run("is_exist", "settings_name", "FromFile"));
        }

        [Fact]
        public void AddSettingFromMissingFileFailsWithError()
        {
            // A missing file answers "false" and reports exactly one error.
            Assert.Equal("false", Run("add_setting_from_file", "path", "missing.json"));
            Assert.Single(connector.Errors);
        }

        [Fact]
        public void SetSettingsReturnsStoredAnswersWhenDontAskAgain()
        {
            Run("add_setting_from_json", "json", DontAskTemplate);

            // The stored answers come back in their stored property order.
            Assert.Equal("{\"IsSettingsInput\":true,\"City\":\"Oslo\"}", Run("set_settings", "settings_name", "Demo"));
        }

        [Fact]
        public void SetSettingsWithoutAnswersToGive()
        {
            Run("add_setting_from_json", "json", "{\"Name\":\"Empty\"}");
            Run("add_setting_from_json", "json", "{\"Name\":\"NoItems\",\"Items\":null}");
            Run("add_setting_from_json", "json", "{\"Name\":\"Ask\",\"Items\":[{\"Id\":1,\"PropertyName\":\"City\"}]}");

            // An unknown name, a template with no Items key and one with Items null each answer
            // IsSettingsInput false and report one error, three in all.
            Assert.Equal("{\"IsSettingsInput\":false}", Run("set_settings", "settings_name", "Unknown"));
            Assert.Equal("{\"IsSettingsInput\":false}", Run("set_settings", "settings_name", "Empty"));
            Assert.Equal("{\"IsSettingsInput\":false}", Run("set_settings", "settings_name", "NoItems"));
            Assert.Equal(3, connector.Errors.Count);
            // The dialog needs the host's main form; without one nothing is asked.
            Assert.Equal("", Run("set_settings", "settings_name", "Ask"));
        }

        [Fact]
        public void AddSettingFromJsonReplacesTemplateOfSameName()
        {
            Run("add_setting_from_json", "json", DontAskTemplate);
            // A second add with the same Name replaces the first, so the newer answers come back
            // and the file holds one entry.
            Run("add_setting_from_json", "json", DontAskTemplate.Replace("Oslo", "Rome"));

            Assert.Equal("{\"IsSettingsInput\":true,\"City\":\"Rome\"}", Run("set_settings", "settings_name", "Demo"));
            Assert.Single(JArray.Parse(File.ReadAllText(Work.Plgn_SettingsEditor.SettingsPath)));
        }

        [Fact]
        public void AddSettingFromJsonRefusesBadJsonAndEmptyName()
        {
            // Truncated JSON and an empty Name are each refused with one error, and nothing
            // reaches the file, which still reads "[]".
            Assert.Equal("false", Run("add_setting_from_json", "json", "{\"Name\":"));
            Assert.Equal("false", Run("add_setting_from_json", "json", "{\"Name\":\"\"}"));
            Assert.Equal(2, connector.Errors.Count);
            Assert.Equal("[]", File.ReadAllText(Work.Plgn_SettingsEditor.SettingsPath).Trim());
        }

        [Fact]
        public async Task DispatchesByCommandName()
        {
            // InitTest is run as a command and answers with an empty string.
            Assert.Equal("", Run("InitTest", "a", "b"));
            // Command names match case-sensitively, so "Is_Exist" is not found.
            Assert.Equal("command not found", Run("Is_Exist", "settings_name", "Demo"));
            // A null command or null args fails with ArgumentNullException.
            await Assert.ThrowsAsync<ArgumentNullException>(() => plugin.RunCommand(null, new NameValueCollection()));
            await Assert.ThrowsAsync<ArgumentNullException>(() => plugin.RunCommand("is_exist", null));
        }

        private class RecordingConnector : IConnector
        {
            /// <summary>
            /// Messages from AddErrorToDebugPane, in the order they came.
            /// </summary>
            public readonly List<string> Errors = new List<string>();

            public string ScriptFolder;

            public void AddErrorToDebugPane(string message)
            {
                Errors.Add(message);
            }

            public object GetMainForm()
            {
                return null;
            }

            public string GetScriptFolder()
            {
                return ScriptFolder;
            }
        }
    }
}

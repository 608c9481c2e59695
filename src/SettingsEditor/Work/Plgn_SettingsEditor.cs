/*
 * Stores named settings templates as a JSON list in one file under the plugins folder and lets
 * scripts query, add or fill them in. set_settings and is_exist read the file directly, while
 * add_setting_from_json goes through LoadSettings and SaveSettings and replaces any template with
 * the same name. Filling a template shows a modal dialog on the host's main form thread and
 * returns the entered values as JSON. A cancelled dialog, and every case in set_settings that ends
 * without showing one, returns the JSON object whose IsSettingsInput field is false.
 */
using System;
using XHEPluginsCommon.Attributes;
using XHE.Plugin;

using XHEPluginsCommon.ForTests;
using XHE.Plugin.Tools;
using System.Drawing;
using forms = System.Windows.Forms;
using System.Windows.Forms.Integration;
using SettingsEditor.View;
using System.IO;
using SettingsEditor.Work;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SettingsEditor.Work
{
    [WorkClass]
    public class Plgn_SettingsEditor
    {
        private static string _settingsInputField = "IsSettingsInput";
        private static string _cancelableJson = "{\"" + _settingsInputField + "\":false}";
        /// <summary>
        /// Static, so the dialog reopens where the user last left it for as long as the process
        /// runs.
        /// </summary>
        private static Point viewSettingLocation = new Point(100, 100);

        /// <summary>
        /// A template marked IsDontAskAgain that already has LastInputData returns that saved data
        /// at once with no dialog; otherwise a template with items opens the dialog. A missing
        /// file, an unknown name or an empty template all return the cancel JSON, the last two
        /// after logging an error. Names are compared with case-sensitive string equality and the
        /// first match wins.
        /// </summary>
        [CodeGeneration("Json", null, "", false, false)]
        public static string set_settings(string settings_name)
        {
            if (File.Exists(SettingsPath))
            {
                // A file holding the literal null deserializes to null, so the list falls back to
                // empty.
                List<Settings> settings = JsonConvert.DeserializeObject<List<Settings>>(File.ReadAllText(SettingsPath)) ?? new List<Settings>();
                var target = settings.FirstOrDefault(s => s.Name == settings_name);

                if (target != null)
                {
                    if (target.IsDontAskAgain && target.LastInputData != null)
                    {
                        return JsonConvert.SerializeObject(target.LastInputData);
                    }
                    else if (target.Items.Any())
                    {
                        return ViewSetting(target, settings);
                    }
                    else
                    {
                        PluginBase._Connector?.AddErrorToDebugPane(Properties.Resources._settingEmpty + " - " + settings_name);
                    }
                }
                else
                {
                    PluginBase._Connector?.AddErrorToDebugPane(Properties.Resources._settingTemplateNotFound + " - " + settings_name);
                }
            }
            return _cancelableJson;
        }

        [CodeGeneration("Json", null, "", false, false)]
        public static bool add_setting_from_file([FilePath(null, false, true)] string path)
        {
            if (File.Exists(path))
            {
                string json = File.ReadAllText(path);
                return add_setting_from_json(json);
            }

            PluginBase._Connector?.AddErrorToDebugPane(Properties.Resources._fileSettingNotFound);
            return false;
        }

        [CodeGeneration("Json", null, "", false, false)]
        public static bool add_setting_from_json(string json)
        {
            try
            {
                Settings setting = JsonConvert.DeserializeObject<Settings>(json);
                // The JSON text null yields a null setting, and a template without a name is
                // refused too; both log an error and return false.
                if (setting is Settings && !String.IsNullOrEmpty(setting.Name))
                {
                    List<Settings> settings = LoadSettings();

                    // Only the first template with this name is removed and the new one is
                    // appended, so a replaced template moves to the end of the list.
                    Settings updatedSetting = settings.FirstOrDefault(s => s.Name == setting.Name);
                    if (updatedSetting != null)
                    {
                        settings.Remove(updatedSetting);
                    }
                    settings.Add(setting);
                    // Nothing is written when the settings file does not yet exist, and then false
                    // is returned.
                    SaveSettings(settings);

                    return File.Exists(SettingsPath);
                }
                else
                {
                    PluginBase._Connector?.AddErrorToDebugPane("settingseditor - " + Properties.Resources._dialogErrDeserializeContent);
                }
            }
            catch (JsonException)
            {
                // Malformed JSON is reported to the debug pane and turned into false rather than
                // thrown.
                PluginBase._Connector?.AddErrorToDebugPane("settingseditor - " + Properties.Resources._dialogErrJsonTitle);
            }
            return false;
        }

        [CodeGeneration("Check", null, "", false, false)]
        public static bool is_exist(string settings_name)
        {
            if (File.Exists(SettingsPath))
            {
                List<Settings> settings = JsonConvert.DeserializeObject<List<Settings>>(File.ReadAllText(SettingsPath)) ?? new List<Settings>();
                var target = settings.FirstOrDefault(s => s.Name == settings_name);

                return target != null;
            }
            return false;
        }

        public static string SettingsPath
        {
            get
            {
                // Rebuilt on every access from the install path, so no file location is cached.
                return Path.Combine(XHEPluginsCommon.Installation.PluginInstall.FullPluginsPath, "Plgn_SETTINGSEDITOR_Object", "Resources", "settingsEditor.json");
            }
        }

        private static string ViewSetting(Settings target, List<Settings> settings)
        {
            // When the connector gives no main form, no dialog is shown and an empty string is
            // returned, which differs from the cancel JSON.
            if (PluginBase._Connector?.GetMainForm() is forms::Form mainform)
            {
                // Invoke runs the dialog on the main form's thread and blocks the calling thread
                // until the dialog closes, then hands back its string.
                return (string)mainform.Invoke(new Func<string>(() =>
                {
                    using (forms::Form frm = new forms::Form())
                    {
                        frm.Width = 480;
                        frm.Height = 560;
                        frm.StartPosition = forms::FormStartPosition.Manual;
                        frm.Location = viewSettingLocation;
                        frm.ShowIcon = false;
                        frm.MinimumSize = new Size(480, 560);

                        frm.Text = Properties.Resources._titleSetSettings;

                        // ResizeEnd also fires when the user finishes moving the form, so the new
                        // position is kept for the next dialog.
                        frm.ResizeEnd += (sender, args) =>
                        {
                            viewSettingLocation = frm.Location;
                        };

                        // Starts with IsSettingsInput set to true and is handed to the view
                        // together with the template, the full list and the form. On OK the
                        // dictionary is serialized as it then stands.
                        Dictionary<string, object> results = new Dictionary<string, object>()
                        {
                            { _settingsInputField, true }
                        };

                        ElementHost host = new ElementHost
                        {
                            Visible = true,
                            Dock = forms::DockStyle.Fill,
                            Child = new SetSettings(target, settings, frm, results)
                        };
                        frm.Controls.Add(host);

                        return frm.ShowDialog() == forms::DialogResult.OK
                            ? JsonConvert.SerializeObject(results)
                            : _cancelableJson;
                    }
                }));
            }

            return string.Empty;
        }

        internal static void SaveSettings(List<Settings> settings)
        {
            // Only an existing file is overwritten, and the list is written indented as UTF-8.
            if (File.Exists(SettingsPath))
            {
                File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(
                    settings,
                    Formatting.Indented, new JsonSerializerSettings { ContractResolver = null }), Encoding.UTF8);
            }
        }

        internal static List<Settings> LoadSettings()
        {
            if (!File.Exists(SettingsPath)) return new List<Settings>();
            return JsonConvert.DeserializeObject<List<Settings>>(File.ReadAllText(SettingsPath)) ?? new List<Settings>();
        }
    }
}

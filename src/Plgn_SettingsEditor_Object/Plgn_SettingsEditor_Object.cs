/*
 * Exposes the settings editor as a host plugin. It registers under a fixed name, supplies the
 * editing control and its dialog sizes, and routes named script commands to the static methods of
 * Plgn_SettingsEditor. RunCommand reads each argument from the collection and converts it with
 * StringObjectConverter. It then runs the call on a worker task and turns the result back into a
 * string. Only add_setting_from_file does extra work first, resolving its path before the call.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Specialized;
using XHEPluginsCommon.Attributes;
using XHEPluginsCommon;
using XHEPluginsCommon.ForTests;
using System.ComponentModel.Composition;
using XHE.Plugin;
using System.Drawing;
using forms = System.Windows.Forms;
using SettingsEditor.View;
using SettingsEditor.Work;
using Properties = SettingsEditor.Properties;

namespace Plgn_SettingsEditor_Object
{
    [Plugin]
    [Export(typeof(PluginBase))]
    public class Plgn_SettingsEditor_Object : PluginBase
    {
        /// <summary>
        /// Empty, so the base class receives no test content items.
        /// </summary>
        private static readonly TestContentItem[] _testContentItems = 
        {
        };

        public Plgn_SettingsEditor_Object() : base(Properties.Resources.ResourceManager, _testContentItems) { }

        public override string GetFullName(string language)
        {
            return "Plgn_SettingsEditor";
        }

        /// <summary>
        /// Each name here matches a branch in RunCommand; "InitTest" is handled there but is not
        /// listed.
        /// </summary>
        public override ICollection<PluginCommandInfo> Commands { get; } = new PluginCommandInfo[]
            {
                new PluginCommandInfo("set_settings"),
                new PluginCommandInfo("add_setting_from_file"),
                new PluginCommandInfo("add_setting_from_json"),
                new PluginCommandInfo("is_exist")
            };

        public override int PluginContentFlags => 3;

        public override object CreateControl()
        {
            return new AddSettingsTemplate();
        }

        public override Size GetControlDialogSize()
        {
            int screenSize = forms::Screen.PrimaryScreen.WorkingArea.Width;
            // The width follows the primary screen's working area but is capped at 1540. A
            // 1920-pixel screen gives 1540 and a 1366-pixel screen gives 1366, while the height
            // stays 700.
            int containerSize = screenSize < 1540 ? screenSize : 1540;

            return new Size(containerSize, 700);
        }

        public override Size GetMinimalControlDialogSize()
        {
            return new Size(1020, 560);
        }

        /// <summary>
        /// A null command or null args throw at once, but a name matching no branch returns the
        /// text "command not found" instead of throwing. Each branch awaits a continuation that
        /// reads x.Result, so an exception from the worker reaches the caller wrapped in an
        /// AggregateException.
        /// </summary>
        public override async Task<string> RunCommand(string command, NameValueCollection args)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }
            if (command == "InitTest")
            {
                await InitTest();
                return "";
            }
            if (command == "set_settings")
            {
                return await Task.Run(async () =>
                {
                    return Plgn_SettingsEditor.set_settings(StringObjectConverter.convert_from_string<string>(args["settings_name"]));
                })
                .ContinueWith(x => StringObjectConverter.convert_to_string(x.Result));
            }
            if (command == "add_setting_from_file")
            {
                return await Task.Run(async () =>
                {
                    var fileValue = args["path"];
                    // These four texts count as no path, and null is passed to the resolver in
                    // place of the text.
                    var isEmptyTexts = fileValue == "null" || fileValue == "null!" || fileValue == "NULL" || fileValue == "None";
                    var nullSafePath = isEmptyTexts ? null : args["path"];

                    // The FilePathAttribute is read by reflection from the path parameter of
                    // add_setting_from_file, so the resolver gets the options declared there.
                    // Renaming that parameter makes First throw.
                    var fullPath = await XHE.Plugin.Tools.FileTools.GetFullPathFromScriptFolder(nullSafePath, _Connector, typeof(Plgn_SettingsEditor)
                            .GetMethod(nameof(Plgn_SettingsEditor.add_setting_from_file))
                            .GetParameters()
                            .First(x => x.Name.Equals("path"))
                            .GetCustomAttribute<FilePathAttribute>());

                    return Plgn_SettingsEditor.add_setting_from_file(StringObjectConverter.convert_from_string<string>(fullPath));
                })
                .ContinueWith(x => StringObjectConverter.convert_to_string(x.Result));
            }
            if (command == "add_setting_from_json")
            {
                return await Task.Run(async () =>
                {
                    return Plgn_SettingsEditor.add_setting_from_json(StringObjectConverter.convert_from_string<string>(args["json"]));
                })
                .ContinueWith(x => StringObjectConverter.convert_to_string(x.Result));
            }
            if (command == "is_exist")
            {
                return await Task.Run(async () =>
                {
                    return Plgn_SettingsEditor.is_exist(StringObjectConverter.convert_from_string<string>(args["settings_name"]));
                })
                .ContinueWith(x => StringObjectConverter.convert_to_string(x.Result));
            }
            return "command not found";
        }
    }
}

/*
 * Wraps adding a template from a JSON file as an exported workflow activity with localized labels.
 * Execute passes the bound path straight to add_setting_from_file. It skips the script-folder
 * resolution and the null-word handling that the plugin command applies, so a relative path is
 * resolved by File.Exists against the process's current directory. The result is true only when
 * the file exists, parses into a named template and the settings file already exists.
 */
using SettingsEditor.Work;
using System.Activities;
using System.ComponentModel.Composition;
using XHEPluginsCommon.Attributes;
using Properties = SettingsEditor.Properties;

namespace XHEActivity.Plgn.SettingsEditorPlugin.JsonCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(AddSettingFromFile))]
    [LocalizedCategory(nameof(Properties.Resources.ActivityCategory_Json), typeof(AddSettingFromFile))]
    [LocalizedDisplayName(nameof(Properties.Resources.ActivityDisplayName_AddSettingFromFile), typeof(AddSettingFromFile))]
    [LocalizedDescription(nameof(Properties.Resources.ActivityDescription_AddSettingFromFile), typeof(AddSettingFromFile))]
    public sealed class AddSettingFromFile : CodeActivity<bool>
    {
        /// <summary>
        /// RequiredArgument makes workflow validation demand that Path be bound.
        /// </summary>
        [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(AddSettingFromFile))]
        [LocalizedCategory(nameof(Properties.Resources.Main), typeof(AddSettingFromFile))]
        [LocalizedDisplayName(nameof(Properties.Resources.Path), typeof(AddSettingFromFile))]
        [LocalizedDescription(nameof(Properties.Resources.Description_Path), typeof(AddSettingFromFile))]
        [RequiredArgument]
        public InArgument<string> Path { get; set; }


        public AddSettingFromFile()
        {
            // The display name joins the plugin name and the activity name with a colon.
            DisplayName = Properties.Resources.plugin_display_name + ":" + Properties.Resources.ActivityDisplayName_AddSettingFromFile;
        }

        protected override bool Execute(CodeActivityContext context)
        {
            return Plgn_SettingsEditor.add_setting_from_file(Path.Get(context));
        }


    }
}

/*
 * Wraps adding a template from JSON text as an exported workflow activity with localized labels.
 * Execute hands the bound text to add_setting_from_json, which replaces any template of the same
 * name. The result is false for malformed JSON, for the JSON null, for a template without a name,
 * or when the settings file does not yet exist.
 */
using SettingsEditor.Work;
using System.Activities;
using System.ComponentModel.Composition;
using XHEPluginsCommon.Attributes;
using Properties = SettingsEditor.Properties;

namespace XHEActivity.Plgn.SettingsEditorPlugin.JsonCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(AddSettingFromJson))]
    [LocalizedCategory(nameof(Properties.Resources.ActivityCategory_Json), typeof(AddSettingFromJson))]
    [LocalizedDisplayName(nameof(Properties.Resources.ActivityDisplayName_AddSettingFromJson), typeof(AddSettingFromJson))]
    [LocalizedDescription(nameof(Properties.Resources.ActivityDescription_AddSettingFromJson), typeof(AddSettingFromJson))]
    public sealed class AddSettingFromJson : CodeActivity<bool>
    {
        /// <summary>
        /// RequiredArgument makes workflow validation demand that Json be bound.
        /// </summary>
        [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(AddSettingFromJson))]
        [LocalizedCategory(nameof(Properties.Resources.Main), typeof(AddSettingFromJson))]
        [LocalizedDisplayName(nameof(Properties.Resources.Json), typeof(AddSettingFromJson))]
        [LocalizedDescription(nameof(Properties.Resources.Description_Json), typeof(AddSettingFromJson))]
        [RequiredArgument]
        public InArgument<string> Json { get; set; }


        public AddSettingFromJson()
        {
            // The display name joins the plugin name and the activity name with a colon.
            DisplayName = Properties.Resources.plugin_display_name + ":" + Properties.Resources.ActivityDisplayName_AddSettingFromJson;
        }

        protected override bool Execute(CodeActivityContext context)
        {
            return Plgn_SettingsEditor.add_setting_from_json(Json.Get(context));
        }


    }
}

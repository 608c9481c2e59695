/*
 * Wraps filling in a settings template as an exported workflow activity that returns a string.
 * Execute may show a modal dialog on the host's main form thread and blocks until it closes. The
 * result is saved input, the dialog's JSON or the cancel JSON, or an empty string when the host
 * has no main form.
 */
using SettingsEditor.Work;
using System;
using System.Activities;
using System.ComponentModel.Composition;
using XHEPluginsCommon.Attributes;
using Properties = SettingsEditor.Properties;

namespace XHEActivity.Plgn.SettingsEditorPlugin.JsonCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(SetSettings))]
    [LocalizedCategory(nameof(Properties.Resources.ActivityCategory_Json), typeof(SetSettings))]
    [LocalizedDisplayName(nameof(Properties.Resources.ActivityDisplayName_SetSettings), typeof(SetSettings))]
    [LocalizedDescription(nameof(Properties.Resources.ActivityDescription_SetSettings), typeof(SetSettings))]
    public sealed class SetSettings : CodeActivity<String>
    {
        /// <summary>
        /// RequiredArgument makes workflow validation demand that SettingsName be bound.
        /// </summary>
        [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(SetSettings))]
        [LocalizedCategory(nameof(Properties.Resources.Main), typeof(SetSettings))]
        [LocalizedDisplayName(nameof(Properties.Resources.SettingsName), typeof(SetSettings))]
        [LocalizedDescription(nameof(Properties.Resources.Description_SettingsName), typeof(SetSettings))]
        [RequiredArgument]
        public InArgument<string> SettingsName { get; set; }


        public SetSettings()
        {
            // The display name joins the plugin name and the activity name with a colon.
            DisplayName = Properties.Resources.plugin_display_name + ":" + Properties.Resources.ActivityDisplayName_SetSettings;
        }

        protected override string Execute(CodeActivityContext context)
        {
            return Plgn_SettingsEditor.set_settings(SettingsName.Get(context));
        }
    }
}

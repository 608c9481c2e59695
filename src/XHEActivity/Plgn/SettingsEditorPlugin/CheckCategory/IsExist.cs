/*
 * Wraps the template existence check as a workflow activity exported for discovery, with its name,
 * category and description taken from localized resource strings. Execute reads the bound
 * SettingsName and returns is_exist's answer. The result is false when the settings file is
 * missing or holds no template with exactly that name.
 */
using SettingsEditor.Work;
using System.Activities;
using System.ComponentModel.Composition;
using XHEPluginsCommon.Attributes;
using Properties = SettingsEditor.Properties;

namespace XHEActivity.Plgn.SettingsEditorPlugin.CheckCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(IsExist))]
    [LocalizedCategory(nameof(Properties.Resources.ActivityCategory_Check), typeof(IsExist))]
    [LocalizedDisplayName(nameof(Properties.Resources.ActivityDisplayName_IsExist), typeof(IsExist))]
    [LocalizedDescription(nameof(Properties.Resources.ActivityDescription_IsExist), typeof(IsExist))]
    public sealed class IsExist : CodeActivity<bool>
    {
        /// <summary>
        /// RequiredArgument makes workflow validation demand that SettingsName be bound before the
        /// activity can run.
        /// </summary>
        [LocalizedPluginDisplayName(nameof(Properties.Resources.plugin_display_name), typeof(IsExist))]
        [LocalizedCategory(nameof(Properties.Resources.Main), typeof(IsExist))]
        [LocalizedDisplayName(nameof(Properties.Resources.SettingsName), typeof(IsExist))]
        [LocalizedDescription(nameof(Properties.Resources.Description_SettingsName), typeof(IsExist))]
        [RequiredArgument]
        public InArgument<string> SettingsName { get; set; }


        public IsExist()
        {
            // The display name joins the plugin name and the activity name with a colon.
            DisplayName = Properties.Resources.plugin_display_name + ":" + Properties.Resources.ActivityDisplayName_IsExist;
        }

        protected override bool Execute(CodeActivityContext context)
        {
            return Plgn_SettingsEditor.is_exist(SettingsName.Get(context));
        }
    }
}

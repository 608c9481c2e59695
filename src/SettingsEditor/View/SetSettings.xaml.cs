/*
 * Shows the form for one Work.Settings entry inside a WinForms form. The constructor has
 * TemplateBuild.FillPanel build the input controls into root and seed the shared _result
 * dictionary, which those controls then keep up to date as the user edits. Saving checks the
 * required keys against _result, stores the answers on the current setting, saves the whole list
 * and closes the host form with OK. Cancelling closes it with Cancel and saves nothing.
 */
using SettingsEditor.Work;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WinForm = System.Windows.Forms;

namespace SettingsEditor.View
{
    /// <summary>
    /// SetSettings.xaml kullanıcı denetimi etkileşim mantığı.
    /// </summary>
    public partial class SetSettings : UserControl
    {
        private WinForm.Form parentForm;
        private Dictionary<string, object> _result;
        private Dictionary<string, string> validationsRequired = new Dictionary<string, string>();

        private Work.Settings currentSetting;
        private List<Work.Settings> currentSettings;

        public SetSettings(Work.Settings setting, List<Work.Settings> settings, WinForm.Form form, Dictionary<string, object> result)
        {
            parentForm = form;
            InitializeComponent();

            _result = result;
            currentSetting = setting;
            currentSettings = settings;

            // Must come after InitializeComponent, because root is created there. The out
            // parameter replaces the empty dictionary the field was given.
            TemplateBuild.FillPanel(root, setting.Items, false, _result, out validationsRequired);
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            bool isValid = true;
            List<string> invalidItemList = new List<string>();

            // Only required keys that already have an entry in _result are checked. A value counts
            // as missing when it is null or an empty List<string>.
            var validationItemControls = _result.Where(r => validationsRequired.ContainsKey(r.Key));

            foreach (var item in validationItemControls)
            {
                _result.TryGetValue(item.Key, out object value);
                validationsRequired.TryGetValue(item.Key, out string placeHolderText);

                if ((_result.TryGetValue(item.Key, out value) && value == null) ||
                     value is List<string> list && !list.Any())
                {
                    isValid = false;
                    invalidItemList.Add($"{placeHolderText} ({item.Key})");
                }
            }

            if (isValid)
            {
                currentSetting.IsDontAskAgain = check_askagain.IsChecked.GetValueOrDefault();
                // Assigns the same dictionary the controls write to, not a copy, so later edits in
                // this form would still reach the setting.
                currentSetting.LastInputData = _result;

                // Passes the whole list to be saved, not only the edited setting.
                Plgn_SettingsEditor.SaveSettings(currentSettings);
                parentForm.DialogResult = WinForm.DialogResult.OK;
                parentForm.Close();
            }
            else
            {
                // Lists each failing item as its placeholder text followed by its key in
                // parentheses, for example "Name (UserName)".
                WinForm.MessageBox.Show(Properties.Resources._validationRequiredError + " " + string.Join(", ", invalidItemList));
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            parentForm.DialogResult = WinForm.DialogResult.Cancel;
            parentForm.Close();
        }
    }
}

/*
 * Provides a WPF control for editing settings templates, backed by an AddSettingsViewModel built
 * from the plugin's settings path. View-model events rebuild a preview panel through
 * TemplateBuild.FillPanel when items change or a setting is selected. Saving first checks for
 * duplicate property names, then per-item validation, and calls SaveSettings only if both pass.
 * Templates can be imported from a JSON file, which is saved at once, and the selected setting can
 * be exported to JSON. When the control sits inside a Windows Forms ElementHost, closing the
 * hosting form asks for confirmation while there are unsaved changes.
 */
namespace SettingsEditor.View
{
    // System
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using SettingsEditor.ViewModel;
    using SettingsEditor.Work;
    using SettingsEditor.Properties;
    using Forms = System.Windows.Forms;

    /// <summary>
    /// Логика взаимодействия для AddSettingsTemplate.xaml
    /// </summary>
    public partial class AddSettingsTemplate : UserControl
    {
        /// <summary>
        /// Single view model shared by the bindings (it becomes the DataContext) and by every
        /// handler below.
        /// </summary>
        private AddSettingsViewModel viewModel;

        public AddSettingsTemplate()
        {
            viewModel = new AddSettingsViewModel(Plgn_SettingsEditor.SettingsPath);
            viewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            viewModel.ItemsChanged += new CollectionChangeEventHandler(ViewModel_ItemsChanged);

            InitializeComponent();
            DataContext = viewModel;

            this.Loaded += AddSettingsTemplate_Loaded;
        }

        private void AddSettingsTemplate_Loaded(object sender, RoutedEventArgs e)
        {
            // A presentation source exists only once the control is in a live visual tree, which
            // is why this runs on Loaded rather than in the constructor.
            var source = PresentationSource.FromDependencyObject(txbNew) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                // FromChildHandle finds the Windows Forms control that owns the WPF window handle;
                // if any step yields null, the control is not hosted in a form and no closing
                // prompt is attached.
                var WFHost = Forms.Control.FromChildHandle(source.Handle) as Forms.Integration.ElementHost;
                if (WFHost != null)
                {
                    var form = WFHost.TopLevelControl as Forms.Form;
                    if (form != null)
                    {
                        form.FormClosing += new Forms.FormClosingEventHandler((s, args) =>
                        {
                            if (viewModel.IsChanged)
                            {
                                var result = Forms.MessageBox.Show(SettingsEditor.Properties.Resources._dialogChanges, SettingsEditor.Properties.Resources._dialogChangesTitle, Forms.MessageBoxButtons.YesNo);
                                // Answering No cancels the close; Yes lets the form close and the
                                // unsaved edits are dropped.
                                args.Cancel = result == Forms.DialogResult.No;
                            }
                        });
                    }
                }
            }
        }

        private void ViewModel_ItemsChanged(object sender, CollectionChangeEventArgs e)
        {
            BuildPreview();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // An index of -1 means nothing is selected (btn_Remove_Click sets it before removing),
            // so no preview is built for it.
            if (eventArgs.PropertyName == nameof(viewModel.SelectedIndex) && viewModel.SelectedIndex != -1)
            {
                BuildPreview();
            }
        }

        private void SaveChanges(object sender, RoutedEventArgs e)
        {
            // The flag is cleared up front and set back on each failure path, so it stays false
            // only when SaveSettings is reached.
            viewModel.IsChanged = false;

            // Items are grouped by PropertyName; for names "A", "B", "A" only the group "A" is
            // reported and saving stops.
            var duplicates = viewModel.Items
                .GroupBy(i => i.PropertyName)
                .Where(g => g.Count() > 1);

            if (duplicates.Any())
            {
                MessageBox.Show($"{SettingsEditor.Properties.Resources._duplicate}: " + string.Join(", ", duplicates.Select(g => g.Key)) + ". " + SettingsEditor.Properties.Resources._savingError);
                viewModel.IsChanged = true;
                return;
            }

            // The query is deferred, so ValidateModel runs when Any() is evaluated and again when
            // the failure messages are joined.
            var results = viewModel.Items.Select(item =>
            {
                return new { valid = item.ValidateModel(out string message), message = message };
            })
                .Where(i => !i.valid);

            if (results.Any())
            {
                MessageBox.Show(string.Join(Environment.NewLine, results.Select(i => i.message)));
                viewModel.IsChanged = true;
                return;
            }

            viewModel.SaveSettings();            
        }

        private void BuildPreview()
        {
            // Passes a list copy of the current items, so the preview is drawn from a snapshot of
            // the collection.
            TemplateBuild.FillPanel(panel_result, viewModel.Items.ToList(), true, null, out _);
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marks the input handled, and so blocks it, when the typed text contains any
            // non-digit: "12" passes, "1a" is rejected.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void btn_AddNew_Click(object sender, RoutedEventArgs e)
        {
            string newName = txbNew.Text;
            // The box is cleared and the new name selected in the list only when AddItem accepts
            // the name.
            if (!string.IsNullOrEmpty(newName) && viewModel.AddItem(txbNew.Text))
            {
                txbNew.Text = string.Empty;
                settings_list.SelectedItem = newName;
            }
        }

        private void btn_Remove_Click(object sender, RoutedEventArgs e)
        {
            string selectedName = viewModel.SettingsNames.ElementAtOrDefault(viewModel.SelectedIndex);
            if (!string.IsNullOrEmpty(selectedName))
            {
                // The selection is reset before removal so the index no longer points at the entry
                // being removed.
                viewModel.SelectedIndex = -1;
                viewModel.RemoveItem(selectedName);
            }
        }

        private void btn_AddFromFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "JSON file (*.json)|*.json",
                Title = SettingsEditor.Properties.Resources._dialogTitle
            };
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    // The import needs a non-null object with a non-empty Name that AddItem
                    // accepts; otherwise the content-error message is shown.
                    Settings newSetting = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(openFileDialog.FileName));
                    if (newSetting != null && !string.IsNullOrEmpty(newSetting.Name) && viewModel.AddItem(newSetting.Name))
                    {
                        // The new setting's items replace the collection, and SaveChanges runs the
                        // same duplicate and validation checks before anything is written.
                        viewModel.Items = new System.Collections.ObjectModel.ObservableCollection<SettingsItem>(newSetting.Items);
                        SaveChanges(this, new RoutedEventArgs());
                    }
                    else
                    {
                        MessageBox.Show(SettingsEditor.Properties.Resources._dialogErrDeserializeContent, SettingsEditor.Properties.Resources._dialogErrDeserializeTitle);
                    }
                }
                catch (JsonException)
                {
                    MessageBox.Show(SettingsEditor.Properties.Resources._dialogErrJsonContent, SettingsEditor.Properties.Resources._dialogErrJsonTitle);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(ex.Message, SettingsEditor.Properties.Resources._dialogErrDeserializeTitle);
                }
            }
        }

        private void btn_Remove_Row(object sender, RoutedEventArgs e)
        {
            // The data grid's new-row placeholder is not a SettingsItem, so selecting it removes
            // nothing.
            SettingsItem row = dataGridTemplates.SelectedItem as SettingsItem;
            if (row != null)
            {
                viewModel.Items.Remove(row);
            }
        }

        private void AskAgain_Checked(object sender, RoutedEventArgs e)
        {
            // The box shows the inverse of IsDontAskAgain one way; only a click that differs from
            // it is the user's change, not the binding showing a loaded template.
            bool isDontAskAgain = !((CheckBox)sender).IsChecked.GetValueOrDefault();
            if (viewModel.IsDontAskAgain != isDontAskAgain)
            {
                viewModel.IsDontAskAgain = isDontAskAgain;
                viewModel.IsChanged = true;
            }
        }

        private void btn_Download_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.SelectedSetting != null)
            {
                var dlg = new SaveFileDialog
                {
                    Filter = "JSON file (*.json)|*.json",
                    Title = SettingsEditor.Properties.Resources._downloadDialogTitle,
                    FileName = "setting.json"
                };
                if (dlg.ShowDialog() == true)
                {
                    // Writes the selected setting as indented JSON with the default contract
                    // resolver; Encoding.UTF8 makes File.WriteAllText emit a byte-order mark.
                    System.IO.File.WriteAllText(dlg.FileName, JsonConvert.SerializeObject(viewModel.SelectedSetting, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ContractResolver = null }), Encoding.UTF8);
                }
            }
        }

        private void dataGridTemplates_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (e.Row.IsNewItem)
            {
                if (e.Row.Item is SettingsItem row)
                {
                    // A fresh row gets an Id one above the current maximum: with Ids 1 and 4 it
                    // gets 5, and with no items it gets 1.
                    row.Id = viewModel.Items.Any() ? viewModel.Items.Max(i => i.Id) + 1 : 1;
                }
            }
        }
    }
}

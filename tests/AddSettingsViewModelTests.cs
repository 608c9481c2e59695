/*
 * The tests add templates with the static add_setting_from_json, open an AddSettingsViewModel on
 * the settings file, pick a template by index, edit its Items and save. A second view model opened
 * on the same path then shows what reached the file. PluginsFolderTest gives each test a fresh
 * copy of the shipped settings file, which holds an empty array (ScriptCommandTests reads "[]"
 * back from it), so index 0 is the first template added.
 */
using SettingsEditor.ViewModel;
using SettingsEditor.Work;
using Xunit;

namespace SettingsEditor.Tests
{
    public class AddSettingsViewModelTests : PluginsFolderTest
    {
        [Fact]
        public void EditSaveReload()
        {
            // AddItem shows a WPF message box on a duplicate, and Mono cannot compile it, so the
            // template is added the way the script command adds it.
            Plgn_SettingsEditor.add_setting_from_json("{\"Name\":\"Demo\"}");
            var viewModel = new AddSettingsViewModel(Plgn_SettingsEditor.SettingsPath);
            // Index 0 is "Demo", the only template, so Items now lists that template's items.
            viewModel.SelectedIndex = 0;
            viewModel.Items.Add(new SettingsItem { Id = 1, PropertyName = "City" });
            // Adding to Items is enough to mark the view model as changed; no other property has
            // been touched yet.
            Assert.True(viewModel.IsChanged);
            viewModel.IsDontAskAgain = true;
            viewModel.SaveSettings();

            // The new view model rereads the file, so these checks see only what SaveSettings
            // wrote.
            var reloaded = new AddSettingsViewModel(Plgn_SettingsEditor.SettingsPath);
            reloaded.SelectedIndex = 0;
            Assert.Equal("City", Assert.Single(reloaded.Items).PropertyName);
            Assert.True(reloaded.IsDontAskAgain);
        }

        [Fact]
        public void EditsSurviveRemovingAnotherGroup()
        {
            Plgn_SettingsEditor.add_setting_from_json("{\"Name\":\"Kept\"}");
            Plgn_SettingsEditor.add_setting_from_json("{\"Name\":\"Removed\"}");
            var viewModel = new AddSettingsViewModel(Plgn_SettingsEditor.SettingsPath);
            viewModel.SelectedIndex = 0;
            // The group named "Removed" goes before the edit to index 0 ("Kept"), and the save
            // must keep both changes.
            viewModel.RemoveItem("Removed");
            viewModel.Items.Add(new SettingsItem { Id = 1, PropertyName = "City" });
            viewModel.SaveSettings();

            var reloaded = new AddSettingsViewModel(Plgn_SettingsEditor.SettingsPath);
            // Only "Kept" is left after reloading, so the removal was written as well.
            Assert.Equal(new[] { "Kept" }, reloaded.SettingsNames);
            reloaded.SelectedIndex = 0;
            Assert.Equal("City", Assert.Single(reloaded.Items).PropertyName);
        }
    }
}

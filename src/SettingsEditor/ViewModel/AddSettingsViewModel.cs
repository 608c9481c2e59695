/*
 * Backs a view that edits named settings groups loaded and saved through Plgn_SettingsEditor.
 * Setting SelectedIndex reloads the groups, copies the chosen group's items into Items and hooks
 * their change events, so any later edit sets IsChanged and raises ItemsChanged. SaveSettings
 * writes Items and IsDontAskAgain back into the selected group, then saves the whole list. AddItem
 * and RemoveItem change the list, save at once and keep SettingsNames in step, so a name's
 * position matches its group's position in the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SettingsEditor.Work;

namespace SettingsEditor.ViewModel
{
    public class AddSettingsViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// All groups as last loaded; only edits made to an element of this list are written by
        /// SaveSettings.
        /// </summary>
        private List<Settings> settings;

        private ObservableCollection<SettingsItem> items = new ObservableCollection<SettingsItem>();

        private ObservableCollection<string> settingsNames = new ObservableCollection<string>();

        private string settingsPath;
        private bool isChanged;
        /// <summary>
        /// A value of -1 means no group is selected; ElementAtOrDefault then yields null and Items
        /// is left as it was.
        /// </summary>
        private int selectedIndex = -1;

        private Settings selectedSetting;
        private bool isDontAskAgain;

        public AddSettingsViewModel(string settingsPath)
        {
            this.settingsPath = settingsPath;
            LoadSettings();

            if (settings != null)
            {
                settingsNames =
                    new ObservableCollection<string>(
                        settings.Select(s => s.Name).ToList());
                // Assigns the field rather than the property, so no reload or notification runs
                // during construction.
                selectedIndex = -1;
            }
        }

        private void LoadSettings()
        {
            settings = Plgn_SettingsEditor.LoadSettings();
        }

        public void SaveSettings()
        {
            if (selectedSetting != null)
            {
                // Copies the collection into a new list, so later edits to Items reach the group
                // only on the next save.
                selectedSetting.Items = Items.ToList();
                selectedSetting.IsDontAskAgain = IsDontAskAgain;
            }
            Plgn_SettingsEditor.SaveSettings(settings);
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                SetSelectedItems(selectedIndex);
                // A freshly loaded group starts unchanged, whatever edits the previous group had.
                IsChanged = false;
                NotifyPropertyChanged("SelectedIndex");
            }
        }

        public ObservableCollection<SettingsItem> Items
        {
            get => items;
            set
            {
                items = value;
                NotifyPropertyChanged("Items");
            }
        }

        public ObservableCollection<string> SettingsNames
        {
            get => settingsNames;
            set
            {
                settingsNames = value;
                NotifyPropertyChanged("SettingsNames");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public void SetSelectedItems(int selectedIndex)
        {
            // Reloading first means unsaved edits to the previous selection are dropped.
            LoadSettings();
            // An index out of range gives null, keeping the previous Items and IsDontAskAgain.
            selectedSetting = settings.ElementAtOrDefault(selectedIndex);
            if (selectedSetting != null)
            {
                if (Items.Any())
                {
                    // Unhooks the old collection and its items so their later changes stop marking
                    // this view model changed.
                    Items.CollectionChanged -= Items_CollectionChanged;
                    foreach (var item in Items)
                    {
                        item.PropertyChanged -= Item_PropertyChanged;
                    }
                }

                // The new collection has its own list, so additions and removals reach the group
                // only through SaveSettings.
                Items = new ObservableCollection<SettingsItem>(selectedSetting.Items);
                Items.CollectionChanged += Items_CollectionChanged;
                foreach (var item in Items)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }

                IsDontAskAgain = selectedSetting.IsDontAskAgain;
            }
        }

        public Settings SelectedSetting => selectedSetting;

        public bool IsDontAskAgain
        {
            get => isDontAskAgain;
            set
            {
                isDontAskAgain = value;
                NotifyPropertyChanged("IsDontAskAgain");
            }
        }

        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                isChanged = value;
                NotifyPropertyChanged("IsChanged");
            }
        }

        public event CollectionChangeEventHandler ItemsChanged = null;

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            IsChanged = true;
            ItemsChanged?.Invoke(this, null);
            // Additions and replacements subscribe the new items; a Move keeps their handler.
            if (args.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Move && args.NewItems != null)
            {
                foreach (var i in args.NewItems)
                {
                    if (i is SettingsItem item)
                    {
                        item.PropertyChanged += Item_PropertyChanged;
                    }
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            IsChanged = true;
            ItemsChanged?.Invoke(this, null);
        }

        public bool AddItem(string name)
        {
            // Names match by exact, case-sensitive equality; a duplicate shows a message and saves
            // nothing.
            if (settings.Any(s => s.Name == name))
            {
                System.Windows.MessageBox.Show(Properties.Resources._settingDuplicateText, Properties.Resources._settingDuplicate);
                return false;
            }

            settings.Add(new Settings() { Name = name });
            SaveSettings();
            settingsNames.Add(name);
            // With three groups, the new one gets index 3, and selecting it reloads from the list
            // saved above.
            SelectedIndex = settingsNames.Count - 1;
            return true;
        }

        public void RemoveItem(string name)
        {
            var item = settings.FirstOrDefault(s => s.Name == name);

            // An unknown name leaves everything unchanged.
            if (item != null)
            {
                settings.Remove(item);
                // This save also writes the current Items into the selected group.
                SaveSettings();
                LoadSettings();
                // The selected group is taken from the reloaded list, which later saves write.
                selectedSetting = settings.FirstOrDefault(s => s.Name == selectedSetting?.Name);
                settingsNames.Remove(name);
            }
        }
    }
}

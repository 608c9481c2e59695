/*
 * Carries the control-specific parameters of a setting: a default value, a list of choices for
 * list-based controls, and numeric bounds for a slider. Each property change, each change to the
 * choice list and each edit inside a choice is raised as PropertyChanged. Edits inside a choice
 * are prefixed "ItemsSource.", so SettingsItem can pass them further up.
 */
using System.Collections.ObjectModel;

namespace SettingsEditor.Work
{
	/// <summary>
	/// Параметры редактора
	/// </summary>
	public class SettingsOptions : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Typed as object so any control's default fits. SettingsItem checks it only for
		/// NumberBox, by parsing its string form.
		/// </summary>
		private object defaultValue;
		private ObservableCollection<SettingsOptionItem> itemsSource = new ObservableCollection<SettingsOptionItem>();
		private double min;
		private double max;

		public SettingsOptions()
		{
			ItemsSource.CollectionChanged += (sender, args) =>
			{
				// Adding or removing a choice is reported as a change of ItemsSource itself,
				// before any new items are wired.
				NotifyPropertyChanged("ItemsSource");

				// Add, Insert and Replace attach the per-item handler; a Move keeps the item's
				// handler.
				if (args.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Move && args.NewItems != null)
				{
					foreach (var item in args.NewItems)
					{
						var settingsOptionItem = item as SettingsOptionItem;
						if (settingsOptionItem != null)
						{
							settingsOptionItem.PropertyChanged += (s, a) =>
							{
								// Editing the Text of a choice is raised as "ItemsSource.Text".
								NotifyPropertyChanged($"ItemsSource.{a.PropertyName}");
							};
						}
					}
				}
			};

			foreach(var item in ItemsSource)
			{
				item.PropertyChanged += (s, a) =>
				{
					NotifyPropertyChanged($"ItemsSource.{a.PropertyName}");
				};
			}
		}

		public object DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
				NotifyPropertyChanged("DefaultValue");
			}
		}

		public ObservableCollection<SettingsOptionItem> ItemsSource
		{
			get
			{
				return itemsSource;
			}
			set
			{
				itemsSource = value;
				NotifyPropertyChanged("ItemsSource");
			}
		}

		public double Min
		{
			get
			{
				return min;
			}
			set
			{
				min = value;
				NotifyPropertyChanged("Min");
			}
		}

		public double Max
		{
			get
			{
				return max;
			}
			set
			{
				max = value;
				NotifyPropertyChanged("Max");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
			}
		}
	}
}

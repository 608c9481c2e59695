/*
 * Holds one editable setting as a model that can be serialized to JSON. It re-raises change
 * notifications from its nested SettingsOptions under a prefixed name, so a single PropertyChanged
 * subscription on the item sees edits at every level. ValidateModel checks how the control type,
 * name and options fit together and reports the first problem as a message.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;

namespace SettingsEditor.Work
{
	/// <summary>
	/// Объект для сериализации в json
	/// </summary>
	public class SettingsItem : System.ComponentModel.INotifyPropertyChanged
	{
		private int id;
		private SettingsControl settingsControl;
		private bool isRequired;
		private string placeHolder = string.Empty;
		private string propertyName = string.Empty;
		private SettingsOptions settingsOptions = new SettingsOptions();

		/// <summary>
		/// Subscribes to the options object created by the field initializer. An options object
		/// assigned later through the setter is subscribed there instead.
		/// </summary>
		public SettingsItem()
		{
			SettingsOptions.PropertyChanged += (sender, args) =>
			{
				// A Min change in the options arrives here as "Min" and leaves as
				// "SettingsOptions.Min". An option item's Text change arrives as
				// "ItemsSource.Text" and becomes "SettingsOptions.ItemsSource.Text".
				NotifyPropertyChanged($"SettingsOptions.{args.PropertyName}");
			};
		}

		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
				NotifyPropertyChanged("Id");
			}
		}

		[JsonConverter(typeof(StringEnumConverter))] //для типа Enum испоьзуем конвертер для записи в json через string
		public SettingsControl SettingsControl
		{
			get
			{
				return settingsControl;
			}
			set
			{
				settingsControl = value;
				NotifyPropertyChanged("SettingsControl");
			}
		}

		public string PlaceHolder
		{
			get
			{
				return placeHolder;
			}
			set
			{
				placeHolder = value;
				NotifyPropertyChanged("PlaceHolder");
			}
		}

		public string PropertyName
		{
			get
			{
				return propertyName;
			}
			set
			{
				// Strips every space, so "Max Count" is stored as "MaxCount".
				propertyName = value.Replace(" ", "");
				NotifyPropertyChanged("PropertyName");
			}
		}

		public bool IsRequired
		{
			get
			{
				return isRequired;
			}
			set
			{
				isRequired = value;
				NotifyPropertyChanged("IsRequired");
			}
		}

		public SettingsOptions SettingsOptions
		{
			get
			{
				return settingsOptions;
			}
			set
			{
				settingsOptions = value;
				if (settingsOptions != null)
				{
					settingsOptions.PropertyChanged += (sender, args) => NotifyPropertyChanged($"SettingsOptions.{args.PropertyName}");
				}
				NotifyPropertyChanged("SettingsOptions");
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

		/// <summary>
		/// Runs the checks in order and stops at the first failure, so message stays empty only
		/// when it returns true. Later messages include PropertyName, which the first check
		/// guarantees is set.
		/// </summary>
		public bool ValidateModel(out string message)
		{
			message = string.Empty;

			if (string.IsNullOrWhiteSpace(PropertyName))
			{
				message = "Не задано название свойства";
				return false;
			}

			// RadioButton and ComboBox need a non-empty list of choices, and each choice must have
			// visible text.
			if((new SettingsControl[] { SettingsControl.RadioButton, SettingsControl.ComboBox }).Any(s => s == SettingsControl))
			{
				if (SettingsOptions == null || SettingsOptions.ItemsSource == null || !SettingsOptions.ItemsSource.Any())
				{
					message = $"Не задана коллекция значений. PropertyName = {PropertyName}";
					return false;
				}
				if (SettingsOptions.ItemsSource.Any(i => string.IsNullOrWhiteSpace(i.Text)))
				{
					message = $"Не задан текст для одного или нескольких значений. PropertyName = {PropertyName}";
					return false;
				}
			}

			if(SettingsControl == SettingsControl.Slider)
			{
				if (SettingsOptions == null)
				{
					message = $"Не заданы настройки. PropertyName = {PropertyName}";
					return false;
				}
				// Equal bounds also fail; for example, Min 5 and Max 5 are rejected.
				if (SettingsOptions.Min >= SettingsOptions.Max)
				{
					message = $"Min не может быть больше или равен Max. PropertyName = {PropertyName}";
					return false;
				}
			}

			if (SettingsControl == SettingsControl.NumberBox)
			{
				if (SettingsOptions != null && SettingsOptions.DefaultValue != null)
				{
					// A missing default passes. Otherwise its string form must parse as a double
					// under the current culture, so 3 passes and "abc" fails.
					if (!double.TryParse(SettingsOptions.DefaultValue.ToString(), out _))
					{
						message = $"Некорректное число. PropertyName = {PropertyName}";
						return false;
					}
				}
			}

			return true;
		}
	}
}

/*
 * Represents one choice for a list-based setting: its display text and a default flag. Each change
 * is raised as PropertyChanged, so the owning SettingsOptions can forward it under an
 * "ItemsSource." prefix.
 */
namespace SettingsEditor.Work
{
	/// <summary>
	/// Вариант значения свойства для RadioButton или ComboBox
	/// </summary>
	public class SettingsOptionItem : System.ComponentModel.INotifyPropertyChanged
	{
		private string text = string.Empty;
		private bool isDefault;

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				NotifyPropertyChanged("Text");
			}
		}
		public bool IsDefault
		{
			get
			{
				return isDefault;
			}
			set
			{
				isDefault = value;
				NotifyPropertyChanged("IsDefault");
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

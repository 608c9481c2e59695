namespace SettingsEditor.Work
{
	/// <summary>
	/// The control that the input dialog shows for a template item; written to JSON by name.
	/// </summary>
	public enum SettingsControl
	{
		TextArea,
		TextBox,
		CheckBox,
		NumberBox,
		Slider,
		ComboBox,
		RadioButton
	}
}

/*
 * Builds a vertical form from a list of SettingsItem descriptions, one labelled row and one input
 * control per item, and wires each control to a caller-supplied dictionary keyed by PropertyName.
 * When not in preview mode, each key is first seeded from the item's default value and then
 * overwritten by the control's change handler. The type stored depends on the control: a string
 * for text and number boxes, bool or bool? for check boxes, double for sliders, and option text
 * for combo boxes and radio buttons. The keys of required items are returned with their
 * placeholder text so the caller can validate them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SettingsEditor.Work
{
    public class TemplateBuild
    {
        /// <summary>
        /// With preview true, or with a null dictionary, the controls are built and
        /// validationsRequired is filled, but nothing is ever written to the dictionary.
        /// </summary>
        public static void FillPanel(Panel panel, List<SettingsItem> items, bool preview, Dictionary<string, object> dictionary, out Dictionary<string, string> validationsRequired)
        {
            validationsRequired = new Dictionary<string, string>();
            // Clearing lets the panel be rebuilt. The dictionary is not cleared, so keys written
            // by an earlier call remain.
            panel.Children.Clear();

            // Items appear top to bottom in Id order, whatever their order in the list.
            foreach (var item in items.OrderBy(i => i.Id))
            {
                // Panel
                var stackPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal
                };

                var labelPlaceHolder = new Label
                {
                    Content = item.PlaceHolder,
                    Padding = new Thickness(0, 6, 4, 2),
                };

                stackPanel.Children.Add(labelPlaceHolder);

                if(item.IsRequired)
                {
                    // Dictionary.Add throws if two required items share a PropertyName.
                    validationsRequired.Add(item.PropertyName, item.PlaceHolder);

                    // Check boxes get no asterisk because their own content repeats the
                    // placeholder and the label is hidden below.
                    if(item.SettingsControl != SettingsControl.CheckBox)
                    {
                        stackPanel.Children.Add(new Label()
                        {
                            Content = "*",
                            Foreground = Brushes.Red,
                            FontWeight = FontWeights.Bold,
                            Padding = new Thickness(0, 8, 4, 2),
                        });
                    }                    
                }

                panel.Children.Add(stackPanel);

                // The local functions capture preview and dictionary, so every handler follows the
                // same write rule. SetTextChanged seeds the raw DefaultValue, which may be null or
                // a non-string object, until the user types.
                void SetTextChanged(string propName, SettingsOptions options)
                {
                    if (!preview && dictionary != null)
                        dictionary[propName] = options?.DefaultValue;
                }

                // Seeds true only when the default's text parses as a boolean true. A null, empty
                // or unparsable default gives false.
                void SetToggleChanged(string propName, SettingsOptions options)
                {
                    if (!preview && dictionary != null)
                        dictionary[propName] = bool.TryParse(options?.DefaultValue?.ToString() ?? "", out bool o) && o;
                }

                // Seeds null first, so the key exists even when there are no options or none is
                // marked default.
                void SetSelectionChanged(string propName, SettingsOptions options)
                {
                    if (!preview && dictionary != null)
                    {
                        dictionary[propName] = null;

                        if (options?.ItemsSource != null)
                        {
                            // If several options are marked default, the last one wins. For
                            // example, defaults on "A" and "C" seed "C".
                            var selectedItem = options.ItemsSource.LastOrDefault(s => s.IsDefault == true);

                            if (selectedItem != null)
                                dictionary[propName] = selectedItem.Text;
                        }
                    }
                }

                void Obj_TextChanged(object sender, string propName)
                {
                    if (!preview && dictionary != null && sender is TextBox txt)
                        dictionary[propName] = txt.Text;
                }

                // Stores IsChecked, a bool?, so after the first toggle the value's type is no
                // longer the plain bool seeded by SetToggleChanged.
                void Obj_CheckChanged(object sender, string propName)
                {
                    if (!preview && dictionary != null && sender is CheckBox chk)
                        dictionary[propName] = chk.IsChecked;
                }

                // Control.
                switch (item.SettingsControl)
                {
                    case SettingsControl.TextArea:
                        SetTextChanged(item.PropertyName, item.SettingsOptions);

                        var textArea = new TextBox
                        {
                            TextWrapping = TextWrapping.Wrap,
                            AcceptsReturn = true,
                            Height = 60,
                            Text = (item.SettingsOptions?.DefaultValue ?? "").ToString(),
                            VerticalContentAlignment = VerticalAlignment.Top
                        };
                        // The loop variable is captured per iteration, so each handler writes to
                        // its own item's key.
                        textArea.TextChanged += (s, e) => Obj_TextChanged(s, item.PropertyName);

                        panel.Children.Add(textArea);

                        break;
                    case SettingsControl.TextBox:
                        SetTextChanged(item.PropertyName, item.SettingsOptions);

                        var txtBox = new TextBox
                        {
                            TextWrapping = TextWrapping.NoWrap,
                            AcceptsReturn = true,
                            Text = (item.SettingsOptions?.DefaultValue ?? "").ToString()
                        };
                        txtBox.TextChanged += (s, e) => Obj_TextChanged(s, item.PropertyName);

                        panel.Children.Add(txtBox);

                        break;
                    case SettingsControl.CheckBox:
                        SetToggleChanged(item.PropertyName, item.SettingsOptions);

                        // Hidden keeps the label's space in the row, so check box rows stay
                        // aligned with the other rows.
                        labelPlaceHolder.Visibility = Visibility.Hidden;

                        var chkBox = new CheckBox
                        {
                            Content = item.PlaceHolder,
                            Margin = new Thickness(0, 10, 0, 10),
                            IsChecked = bool.TryParse((item.SettingsOptions?.DefaultValue ?? "").ToString(), out bool result) && result
                        };

                        panel.Children.Add(chkBox);

                        // Both events are needed because Checked alone would never record a change
                        // back to false.
                        chkBox.Checked += (s, e) => Obj_CheckChanged(s, item.PropertyName);
                        chkBox.Unchecked += (s, e) => Obj_CheckChanged(s, item.PropertyName);

                        break;
                    case SettingsControl.NumberBox:
                        SetTextChanged(item.PropertyName, item.SettingsOptions);

                        var numBox = new TextBox
                        {
                            Text = (item.SettingsOptions?.DefaultValue ?? "").ToString(),
                        };

                        numBox.PreviewTextInput += (sender, e) =>
                        {
                            // Rejects any typed input containing a non-digit. For example, "7" is
                            // accepted while "-" or "." is blocked, so only unsigned whole numbers
                            // can be typed.
                            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
                        };

                        numBox.TextChanged += (s, e) => Obj_TextChanged(s, item.PropertyName);

                        panel.Children.Add(numBox);
                        break;
                    case SettingsControl.Slider:
                        // The seeded value is the raw default. It becomes a double only once the
                        // slider moves.
                        SetTextChanged(item.PropertyName, item.SettingsOptions);

                        // Minimum and Maximum are set before Value, so WPF coerces the parsed
                        // default into the range. For example, Min 1, Max 10 and default "15" show
                        // 10, while the dictionary still holds "15".
                        var sliderBox = new Slider
                        {
                            Minimum = item.SettingsOptions != null ? item.SettingsOptions.Min : 0,
                            Maximum = item.SettingsOptions != null ? item.SettingsOptions.Max : 100,
                            AutoToolTipPlacement = System.Windows.Controls.Primitives.AutoToolTipPlacement.TopLeft,
                            AutoToolTipPrecision = 0,
                            IsSnapToTickEnabled = true,
                            TickFrequency = 1,
                            Value = double.TryParse((item.SettingsOptions?.DefaultValue ?? "").ToString(), out double number) ? number : 0,
                        };

                        panel.Children.Add(sliderBox);

                        // Attached after Value is set, so the initial value does not fire this
                        // handler.
                        sliderBox.ValueChanged += (s, e) =>
                        {
                            var sender = s as Slider;

                            if (!preview && dictionary != null && sender != null)
                                dictionary[item.PropertyName] = sender.Value;
                        };

                        break;
                    case SettingsControl.ComboBox:
                        SetSelectionChanged(item.PropertyName, item.SettingsOptions);

                        var comboBox = new ComboBox { };

                        if (item.SettingsOptions != null)
                        {
                            foreach (var option in item.SettingsOptions.ItemsSource)
                            {
                                comboBox.Items.Add(new ComboBoxItem()
                                {
                                    Content = option.Text,
                                    IsSelected = option.IsDefault,
                                });
                            }
                        }

                        // Attached after the items are added, so preselecting default options does
                        // not fire it, and the seed from SetSelectionChanged stands.
                        comboBox.SelectionChanged += (s, e) =>
                        {
                            var sender = s as ComboBox;

                            if (!preview && dictionary != null && sender != null)
                            {
                                var comboBoxItem = (ComboBoxItem)sender.SelectedItem;

                                if (comboBoxItem != null)
                                    dictionary[item.PropertyName] = comboBoxItem.Content.ToString();
                            }
                        };

                        panel.Children.Add(comboBox);

                        break;
                    case SettingsControl.RadioButton:
                        SetSelectionChanged(item.PropertyName, item.SettingsOptions);

                        var parentPanel = new StackPanel();

                        if (item.SettingsOptions != null)
                        {
                            foreach (var option in item.SettingsOptions.ItemsSource)
                            {
                                // Sharing GroupName = PropertyName makes each item's buttons
                                // mutually exclusive, separate from other items' groups.
                                var rButton = new RadioButton
                                {
                                    IsChecked = option.IsDefault,
                                    Content = option.Text,
                                    GroupName = item.PropertyName
                                };

                                // Captures option so the handler stores that button's text. Only
                                // Checked is handled, because checking another button in the group
                                // replaces the value.
                                rButton.Checked += (s, e) =>
                                {
                                    var sender = s as RadioButton;

                                    if (!preview && dictionary != null && sender != null)
                                        dictionary[item.PropertyName] = option.Text;
                                };

                                parentPanel.Children.Add(rButton);
                            }
                        }

                        panel.Children.Add(parentPanel);

                        break;
                    // An unrecognised control type leaves only the label row, and no dictionary
                    // key is seeded.
                    default:
                        break;
                }
            }
        }
    }
}

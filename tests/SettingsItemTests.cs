/*
 * Checks SettingsItem.ValidateModel: every item that InvalidItems builds must fail with a
 * non-empty message, and a slider whose Max is raised must pass with an empty message.
 */
using SettingsEditor.Work;
using Xunit;

namespace SettingsEditor.Tests
{
    public class SettingsItemTests
    {
        public static TheoryData<SettingsItem> InvalidItems()
        {
            var blankOption = new SettingsItem { PropertyName = "Color", SettingsControl = SettingsControl.ComboBox };
            // A new item already has SettingsOptions with a list in ItemsSource, because the
            // option is added here without creating either.
            blankOption.SettingsOptions.ItemsSource.Add(new SettingsOptionItem { Text = " " });
            var equalBounds = new SettingsItem { PropertyName = "Size", SettingsControl = SettingsControl.Slider };
            equalBounds.SettingsOptions.Min = 5;
            equalBounds.SettingsOptions.Max = 5;
            var badNumber = new SettingsItem { PropertyName = "Count", SettingsControl = SettingsControl.NumberBox };
            badNumber.SettingsOptions.DefaultValue = "ten";

            // The cases in order: blank PropertyName, a radio button with no options, a combo box
            // whose only option is whitespace, a slider with SettingsOptions null, a slider with
            // Min equal to Max (5 and 5), and a number box whose default is not a number.
            return new TheoryData<SettingsItem>
            {
                new SettingsItem { PropertyName = " " },
                new SettingsItem { PropertyName = "Color", SettingsControl = SettingsControl.RadioButton },
                blankOption,
                new SettingsItem { PropertyName = "Size", SettingsControl = SettingsControl.Slider, SettingsOptions = null },
                equalBounds,
                badNumber,
            };
        }

        [Theory]
        [MemberData(nameof(InvalidItems))]
        public void ValidateModelRefusesInvalidItem(SettingsItem item)
        {
            Assert.False(item.ValidateModel(out string message));
            Assert.NotEmpty(message);
        }

        [Fact]
        public void ValidateModelAcceptsValidItem()
        {
            var item = new SettingsItem { PropertyName = "Size", SettingsControl = SettingsControl.Slider };
            // Only Max is set, so the other options keep their defaults; with Max at 10 the slider
            // passes, while equal bounds of 5 and 5 fail.
            item.SettingsOptions.Max = 10;

            Assert.True(item.ValidateModel(out string message));
            Assert.Equal("", message);
        }
    }
}

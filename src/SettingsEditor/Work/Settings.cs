using System.Collections.Generic;
using Newtonsoft.Json;

namespace SettingsEditor.Work
{
    /// <summary>
    /// One stored template: its name is the key used for lookup and replacement.
    /// </summary>
    public class Settings
    {
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// A null in the JSON keeps the empty list, so a template always has a list of items.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<SettingsItem> Items { get; set; } = new List<SettingsItem>();

        public bool IsDontAskAgain { get; set; } = false;
        /// <summary>
        /// A public field rather than a property; Newtonsoft.Json still serializes it by default.
        /// </summary>
        public Dictionary<string, object> LastInputData;
    }
}

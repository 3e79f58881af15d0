/*
 * The driver's settings store: the settings definition it registers with the host, the values the
 * host applied, and saved values kept by the host's configuration controller so that they outlive
 * the driver instance.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Crestron.DeviceDrivers.SDK.EntityModel;

namespace SOLNOTEC.SDK.Host
{
    public class CPLLCSDKNodeData
    {
        readonly DataDrivenConfigurationController controller;
        readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// The settings definition, in the order the settings were added.
        /// </summary>
        public readonly List<ConfigurationItem> items = new List<ConfigurationItem>();

        public CPLLCSDKNodeData(DataDrivenConfigurationController controller)
        {
            this.controller = controller;
        }

        public void addList(string key, string label, string group, string defaultValue, string[] choices, bool required)
        {
            add(key, label, group, defaultValue, choices);
        }

        public void addBoolean(string key, string label, string group, bool defaultValue, bool required, bool hidden)
        {
            add(key, label, group, defaultValue, null);
        }

        public void addString(string key, string label, string group, string defaultValue, bool required, bool hidden)
        {
            add(key, label, group, defaultValue, null);
        }

        void add(string key, string label, string group, object defaultValue, string[] choices)
        {
            items.RemoveAll(item => item.Key == key);
            items.Add(new ConfigurationItem { Key = key, Label = label, Group = group, Default = defaultValue, Choices = choices });
        }

        /// <summary>
        /// Declares a saved value; the default is kept only when the host holds none yet.
        /// </summary>
        public void addSaved<T>(string key, T defaultValue)
        {
            controller.SavedValues.TryAdd(key, defaultValue);
        }

        public T getSaved<T>(string key, T defaultValue)
        {
            return controller.SavedValues.TryGetValue(key, out object value) && value is T saved ? saved : defaultValue;
        }

        public void storeSaved<T>(string key, T value, DataDrivenConfigurationController controller)
        {
            controller.SavedValues[key] = value;
        }

        /// <summary>
        /// The applied value, or the default while none was applied.
        /// </summary>
        public string getString(string key)
        {
            return get(key) as string;
        }

        public bool getBool(string key)
        {
            return get(key) is bool value && value;
        }

        object get(string key)
        {
            return values.TryGetValue(key, out object value) ? value : items.FirstOrDefault(item => item.Key == key)?.Default;
        }

        /// <summary>
        /// Stores one applied value, null going back to the default. Returns the error message when
        /// the value does not fit the setting's definition, and stores nothing then.
        /// </summary>
        public string set(string key, object value)
        {
            ConfigurationItem item = items.FirstOrDefault(x => x.Key == key);
            if (item == null)
                return "Unknown setting.";
            if (value == null)
                values.TryRemove(key, out value);
            else if (item.Default is bool && !(value is bool))
                return "Use true or false.";
            else if (!(item.Default is bool) && !(value is string))
                return "Use text.";
            else if (item.Choices != null && !item.Choices.Contains((string)value))
                return "Choose one of the listed values.";
            else
                values[key] = value;
            return null;
        }
    }
}

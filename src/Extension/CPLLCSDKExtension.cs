/*
 * Base of an extension driver: it keeps the device, its settings and the settings store, the
 * published properties and events, and the configuration pass. beginExtension and endExtension
 * frame the settings definition and register the apply handler with the host; the first clean
 * apply ends with onEnd, which asks the licence server and lets onInitialize run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Crestron.DeviceDrivers.EntityModel;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK;
using Crestron.DeviceDrivers.SDK.EntityModel;
using Licensing;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Host;

namespace SOLNOTEC.SDK.Extension
{
    public abstract class CPLLCSDKExtension : ICPLLCOwner, IDisposable
    {
        public const string CONFIGURATION_SPLASH_SCREEN = "SplashScreen";
        public const string CONFIGURATION_SETTINGS = "Settings";
        public const string PROP_UI_CONTENT = "UiContent";
        public const string PROP_SENSOR_BACKGROUND = "SensorBackground";
        public const string PROP_SENSOR_TITLE = "SensorTitle";
        public const string PROP_SENSOR_SUBTITLE = "SensorSubtitle";
        public const string PROP_SENSOR_UPDATE = "SensorUpdate";

        /// <summary>
        /// Format of a day in labels and lists.
        /// </summary>
        protected string configurationFormatDay = "ddd M/d/yyyy";

        internal readonly DriverImplementationResources resources;
        readonly string sdkName;
        readonly List<string> steps = new List<string>();

        public readonly SOLNOTECBaseDevice Device;
        public CPLLCSDKDeviceSettings Settings { get; }
        protected internal readonly CPLLCSDKNodeData nd;
        /// <summary>
        /// Published properties by name; each value is a SOLNOTECProperty.
        /// </summary>
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
        public readonly Dictionary<string, SOLNOTECEvent> Events = new Dictionary<string, SOLNOTECEvent>();
        /// <summary>
        /// Setting key to the error message of the current apply.
        /// </summary>
        protected readonly Dictionary<string, string> eDict = new Dictionary<string, string>();
        public Action<string> onConsole;
        public bool isLicensed { get; private set; }
        public bool isEnabled;
        protected bool _hasError;
        /// <summary>
        /// True until the first clean configuration pass ends.
        /// </summary>
        protected bool initializing = true;
        public bool isInitialized;

        protected CPLLCSDKExtension(DriverControllerCreationArgs args, DriverImplementationResources resources, SOLNOTECBaseDevice device, CPLLCSDKDeviceSettings settings, string sdkName)
        {
            this.resources = resources;
            this.sdkName = sdkName;
            Device = device;
            Settings = settings;
            nd = new CPLLCSDKNodeData(resources.ConfigurationController);
        }

        public bool isTesting => Debugger.IsAttached;

        public DataDrivenConfigurationController ConfigurationController => resources.ConfigurationController;

        protected PropertyChangeTracker PropertyChangeTracker => resources.PropertyChangeTracker;

        protected void RaiseDefinitionChangedEvent()
        {
            resources.RaiseDefinitionChangedEvent();
        }

        public void toConsole(string message)
        {
            Console.WriteLine(message);
        }

        public void onException(string code, Exception ex)
        {
            Console.Error.WriteLine($"{sdkName}: {code}: {ex}");
        }

        /// <summary>
        /// Starts the settings definition with its configuration steps.
        /// </summary>
        protected void beginExtension(bool splashScreen, bool settingsScreen)
        {
            steps.Clear();
            if (splashScreen)
                steps.Add(CONFIGURATION_SPLASH_SCREEN);
            if (settingsScreen)
                steps.Add(CONFIGURATION_SETTINGS);
        }

        /// <summary>
        /// Hands the settings definition and the apply handler to the host.
        /// </summary>
        protected void endExtension(Func<DataDrivenConfigurationController.ApplyConfigurationAction, string, IDictionary<string, DriverEntityValue?>, ConfigurationItemErrors> handler)
        {
            ConfigurationController.Register(steps, nd.items, handler);
        }

        /// <summary>
        /// Creates a property with its first value; an existing one is kept.
        /// </summary>
        protected internal void establishProperty<T>(string name, string description, T value)
        {
            if (!Properties.ContainsKey(name))
                Properties[name] = new SOLNOTECProperty<T>(this, name, null, null, null, null, true, false, false, null, null, null, null, description) { Value = value };
        }

        protected void establishPropertiesUI()
        {
            establishProperty(PROP_UI_CONTENT, "User interface", string.Empty);
        }

        protected void establishPropertiesMain()
        {
            establishProperty(PROP_SENSOR_BACKGROUND, "Sensor background", string.Empty);
            establishProperty(PROP_SENSOR_TITLE, "Sensor title", string.Empty);
            establishProperty(PROP_SENSOR_SUBTITLE, "Sensor subtitle", string.Empty);
            establishProperty(PROP_SENSOR_UPDATE, "Sensor updated", false);
        }

        /// <summary>
        /// Stores the applied values into the settings store; a value that does not fit its
        /// setting is recorded in eDict under that setting.
        /// </summary>
        protected virtual ConfigurationItemErrors ApplyConfigurationItems(DataDrivenConfigurationController.ApplyConfigurationAction action, string stepId, IDictionary<string, DriverEntityValue?> values)
        {
            eDict.Clear();
            foreach (KeyValuePair<string, DriverEntityValue?> value in values)
            {
                string error = nd.set(value.Key, value.Value?.Value);
                if (error != null)
                    eDict[value.Key] = error;
            }
            return handleApplyConfigurationItemsReturn();
        }

        /// <summary>
        /// The errors of this apply for the host, or null when there are none.
        /// </summary>
        protected ConfigurationItemErrors handleApplyConfigurationItemsReturn()
        {
            _hasError = eDict.Count > 0;
            return _hasError ? new ConfigurationItemErrors(eDict) : null;
        }

        /// <summary>
        /// Ends a clean configuration pass. The first one asks the licence server, reports its
        /// answer to licenseStateChanged and lets onInitialize run.
        /// </summary>
        protected void onEnd()
        {
            if (!initializing)
                return;
            initializing = false;
            isLicensed = LicenseServer.check(Settings.licenseKey, Settings.licenseBundle, sdkName);
            licenseStateChanged(isLicensed);
            onInitialize();
        }

        public virtual void licenseStateChanged(bool state)
        {
        }

        public virtual void updateUiDefinition()
        {
        }

        public virtual void disableUIDefinition(string message = "", bool click = false, bool tile = true)
        {
        }

        public virtual void onInitialize()
        {
        }

        public virtual void debuggingChanged(bool on)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}

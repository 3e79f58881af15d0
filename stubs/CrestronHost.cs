/*
 * STAND-IN for the Crestron Home host and its driver SDK, which can't be had here. It holds only the
 * types the driver names, in the namespaces it imports, and a plain in-memory host: the settings
 * definition and the registered apply handler, saved values, published property values, registered
 * and triggered events, and actions the host can invoke. It is not the real SDK.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Crestron.DeviceDrivers.SDK
{
    using Crestron.DeviceDrivers.EntityModel;
    using Crestron.DeviceDrivers.SDK.EntityModel;

    /// <summary>
    /// What the host hands a driver it creates; this stand-in carries nothing.
    /// </summary>
    public class DriverControllerCreationArgs
    {
    }

    /// <summary>
    /// The host's side of one driver: its configuration, published values, events and actions.
    /// </summary>
    public class DriverImplementationResources
    {
        public DataDrivenConfigurationController ConfigurationController = new DataDrivenConfigurationController();
        public PropertyChangeTracker PropertyChangeTracker = new PropertyChangeTracker();
        /// <summary>
        /// Property name to its last published value.
        /// </summary>
        public ConcurrentDictionary<string, object> Properties = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Registered event id to its description.
        /// </summary>
        public ConcurrentDictionary<string, string> Events = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Ids of the events the driver triggered, in order.
        /// </summary>
        public ConcurrentQueue<string> TriggeredEvents = new ConcurrentQueue<string>();
        public ConcurrentDictionary<string, Action> Actions = new ConcurrentDictionary<string, Action>();
        public int DefinitionChanges;

        public void RaiseDefinitionChangedEvent()
        {
            DefinitionChanges++;
        }

        public void InvokeAction(string id)
        {
            Actions[id]();
        }
    }
}

namespace Crestron.DeviceDrivers.SDK.EntityModel
{
    using Crestron.DeviceDrivers.EntityModel.Data;

    /// <summary>
    /// One setting of the definition a driver registers.
    /// </summary>
    public class ConfigurationItem
    {
        public string Key;
        public string Label;
        public string Group;
        public object Default;
        /// <summary>
        /// The allowed values of a list setting; null for other settings.
        /// </summary>
        public string[] Choices;
    }

    /// <summary>
    /// Per-setting error messages returned by an apply.
    /// </summary>
    public class ConfigurationItemErrors
    {
        public readonly Dictionary<string, string> Errors;

        public ConfigurationItemErrors(IDictionary<string, string> errors)
        {
            Errors = new Dictionary<string, string>(errors);
        }
    }

    public class DataDrivenConfigurationController
    {
        public enum ApplyConfigurationAction
        {
            Apply
        }

        public List<string> Steps = new List<string>();
        public List<ConfigurationItem> Items = new List<ConfigurationItem>();
        /// <summary>
        /// Values the driver saved; they outlive the driver instance.
        /// </summary>
        public ConcurrentDictionary<string, object> SavedValues = new ConcurrentDictionary<string, object>();
        Func<ApplyConfigurationAction, string, IDictionary<string, DriverEntityValue?>, ConfigurationItemErrors> handler;

        public void Register(List<string> steps, List<ConfigurationItem> items, Func<ApplyConfigurationAction, string, IDictionary<string, DriverEntityValue?>, ConfigurationItemErrors> handler)
        {
            Steps = steps;
            Items = items;
            this.handler = handler;
        }

        /// <summary>
        /// Applies one step's values through the driver's handler; null means no errors.
        /// </summary>
        public ConfigurationItemErrors Apply(string stepId, IDictionary<string, DriverEntityValue?> values)
        {
            return handler(ApplyConfigurationAction.Apply, stepId, values);
        }
    }
}

namespace Crestron.DeviceDrivers.EntityModel
{
    public class PropertyChangeTracker
    {
        /// <summary>
        /// Groups property changes; this host publishes each change at once, so the batch only
        /// marks the group.
        /// </summary>
        public IDisposable StartBatchedUpdate(bool force)
        {
            return new Batch();
        }

        class Batch : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}

namespace Crestron.DeviceDrivers.EntityModel.Data
{
    /// <summary>
    /// One setting value as the host passes it: a string or a bool.
    /// </summary>
    public struct DriverEntityValue
    {
        public readonly object Value;

        public DriverEntityValue(object value)
        {
            Value = value;
        }
    }
}

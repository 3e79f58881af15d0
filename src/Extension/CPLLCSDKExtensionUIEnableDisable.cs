/*
 * The enable switch: a boolean setting, a property showing it, an action the host can invoke to
 * toggle it and an event raised on each change. onValueChanged hears every change.
 */
using System;
using SOLNOTEC.BaseClass;

namespace SOLNOTEC.SDK.Extension
{
    public class CPLLCSDKExtensionUIEnableDisable : CPLLCSDKExtensionUI
    {
        public const string ND_ENABLED = "Enabled";
        public const string PROP_ENABLED = "EnabledState";
        public const string ACTION_TOGGLE = "EnabledToggle";
        public const string EVT_ENABLED_CHANGED = "EnabledChanged";

        readonly string label;
        public Action<bool> onValueChanged;
        /// <summary>
        /// State starts true, and change ignores a value equal to State, so reading a stored true
        /// on the first retrieve publishes nothing and raises no event.
        /// </summary>
        public bool State { get; private set; } = true;

        public CPLLCSDKExtensionUIEnableDisable(CPLLCSDKExtension owner, string label, int order) : base(owner)
        {
            this.label = label;
        }

        public void establishAttributes()
        {
            owner.nd.addBoolean(ND_ENABLED, label, "Enable", true, false, false);
        }

        public void retrieveAttributes()
        {
            // The stored setting goes through change, so only a value that differs from State
            // updates the property, the event and onValueChanged.
            change(owner.nd.getBool(ND_ENABLED));
        }

        public void establishProperties()
        {
            owner.establishProperty(PROP_ENABLED, label, State);
        }

        /// <summary>
        /// The toggle also stores the new state as the setting, so a later apply keeps it.
        /// </summary>
        public void establishActions()
        {
            owner.resources.Actions[ACTION_TOGGLE] = () =>
            {
                // The setting is stored before change flips State, so both lines use the same old
                // value: with State true, the setting becomes false and then State becomes false.
                owner.nd.set(ND_ENABLED, !State);
                change(!State);
            };
        }

        public void establishEvents()
        {
            // Registering only once keeps a repeated setup from replacing the event that is
            // already in the host's map.
            if (!owner.Events.ContainsKey(EVT_ENABLED_CHANGED))
                owner.Events[EVT_ENABLED_CHANGED] = new SOLNOTECEvent(owner, EVT_ENABLED_CHANGED, label + " changed", true);
        }

        void change(bool state)
        {
            if (state == State)
                return;
            onConsole?.Invoke($"{label}: {state}");
            State = state;
            // State is already new at this point, so the property, the event and onValueChanged
            // all see the new value.
            if (owner.Properties.TryGetValue(PROP_ENABLED, out object property))
                ((SOLNOTECProperty<bool>)property).Value = state;
            // When the owner is not licensed, the property still changes but no event is raised.
            if (owner.isLicensed && owner.Events.TryGetValue(EVT_ENABLED_CHANGED, out SOLNOTECEvent changed))
                changed.Trigger();
            try
            {
                // A throwing callback is reported under its code, and State and the property stay
                // changed.
                onValueChanged?.Invoke(state);
            }
            catch (Exception ex)
            {
                onException?.Invoke("UI_ENABLE_CHANGED_FAILED", ex);
            }
        }

        public override void Dispose()
        {
            // Without this, the host could still invoke the toggle after the switch is disposed.
            owner.resources.Actions.TryRemove(ACTION_TOGGLE, out _);
        }
    }
}

/*
 * A property the driver publishes; each new value reaches the host.
 */
namespace SOLNOTEC.BaseClass
{
    using SOLNOTEC.SDK.Extension;

    public class SOLNOTECProperty<T>
    {
        readonly CPLLCSDKExtension owner;
        public readonly string Name;
        T value;

        public SOLNOTECProperty(CPLLCSDKExtension owner, string name, string label, string units, object minimum, object maximum,
            bool readOnly, bool persisted, bool hidden, object step, string[] choices, string format, string group, string description)
        {
            this.owner = owner;
            Name = name;
        }

        /// <summary>
        /// Reading returns the cached field; the host map holds a value only once Value has been
        /// set, which is why establishProperty sets it when it creates the property.
        /// </summary>
        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                // Each set overwrites the host's entry under Name, so the host always shows the
                // most recent write.
                owner.resources.Properties[Name] = value;
            }
        }
    }
}

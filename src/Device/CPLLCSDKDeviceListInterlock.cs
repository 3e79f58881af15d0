/*
 * Wraps a button list whose items interlock, so that one option is active at a time. The base
 * class gets its list from newList; Current and setMode reach it through a cast, so if _list is
 * not the interlock type, Current returns an empty string and setMode does nothing.
 */
namespace SOLNOTEC.SDK.Device
{
    using BaseClass;
    using Extension;
    /// <summary>
    /// CPLLCSDKDeviceListInterlock
    /// </summary>
    public class CPLLCSDKDeviceListInterlock : CPLLCSDKDeviceButtonList
    {
        /// <summary>
        /// CPLLCSDKDeviceListInterlock
        /// </summary>
        public CPLLCSDKDeviceListInterlock(ICPLLCOwner owner, SOLNOTECListButtonsDevice device, string item, int number = 10) : base(owner, device, item, number)
        {
        }

        /// <summary>
        /// new list
        /// </summary>
        protected override CPLLCSDKExtensionUIButtonList newList(string item, int number)
        {
            // Logging runs only when an onConsole handler is attached.
            onConsole?.Invoke(string.Format(Light.en(-1603252856), _device.Name, item, number));
            // Returning the interlock type lets the casts in Current and setMode succeed.
            return new CPLLCSDKExtensionUIListInterlock(_owner, _settings.coverType, 100, item, number);
        }

        /// <summary>
        /// Current
        /// </summary>
        public string Current => (_list as CPLLCSDKExtensionUIListInterlock)?.Current ?? string.Empty;

        /// <summary>
        /// setMode
        /// </summary>
        public void setMode(string mode)
        {
            // The mode is logged before it is applied.
            onConsole?.Invoke( Light.en(-1603252813) + _device.Name + Light.en(-1603215552) + mode);
            (_list as CPLLCSDKExtensionUIListInterlock)?.setMode(mode);
        }
    }
}

/*
 * Base of a device's button list: it keeps the device, its owner and the owner's settings, and
 * takes its list from newList, which a derived list overrides.
 */
namespace SOLNOTEC.SDK.Device
{
    using System;
    using BaseClass;
    using Extension;
    using Host;

    public abstract class CPLLCSDKDeviceButtonList
    {
        public Action<string> onConsole;
        /// <summary>
        /// The device.
        /// </summary>
        protected readonly SOLNOTECListButtonsDevice _device;
        /// <summary>
        /// The owner's settings.
        /// </summary>
        protected readonly CPLLCSDKDeviceSettings _settings;
        /// <summary>
        /// The owner, handed on to the list.
        /// </summary>
        protected readonly ICPLLCOwner _owner;
        protected readonly CPLLCSDKExtensionUIButtonList _list;

        protected CPLLCSDKDeviceButtonList(ICPLLCOwner owner, SOLNOTECListButtonsDevice device, string item, int number)
        {
            _device = device;
            _settings = owner.Settings;
            _owner = owner;
            _list = newList(item, number);
        }

        protected virtual CPLLCSDKExtensionUIButtonList newList(string item, int number)
        {
            return new CPLLCSDKExtensionUIButtonList(_owner, _settings.coverType, 100, item, number);
        }
    }
}

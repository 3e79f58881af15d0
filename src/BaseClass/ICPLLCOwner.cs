/*
 * What a device list needs of the driver that owns it.
 */
namespace SOLNOTEC.BaseClass
{
    using SOLNOTEC.SDK.Host;

    public interface ICPLLCOwner
    {
        CPLLCSDKDeviceSettings Settings { get; }
    }
}

/*
 * How a driver presents itself to the host: licence, enable switch, screen prompts and their
 * defaults, and the screen placement read back from the settings (hasHome, hasRoom).
 */
namespace SOLNOTEC.SDK.Host
{
    public class CPLLCSDKDeviceSettings
    {
        public bool isExtension;
        public string licenseKey;
        public string licenseBundle;
        public bool hasEnableDisable;
        public string coverType;
        public string uiTitle;
        public string iconClose;
        public bool promptScreen;
        public bool promptPin;
        public bool promptClick;
        public bool promptTileOnly;
        public bool promptTransition;
        public bool promptAuto;
        public bool promptStop;
        public bool promptFields;
        public bool promptFeedback;
        public bool promptIcons;
        public bool promptPolling;
        public bool defClick;
        public bool defFeedback;
        public bool defHome;
        public bool defRoom;
        public bool defTileOnly;
        public bool hasHome;
        public bool hasRoom;
    }
}

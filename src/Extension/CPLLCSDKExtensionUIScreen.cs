/*
 * The screen settings: whether the device shows on the home screen and in its room. The answers
 * land in the owner's Settings.hasHome and hasRoom.
 */
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Host;

namespace SOLNOTEC.SDK.Extension
{
    public class CPLLCSDKExtensionUIScreen : CPLLCSDKExtensionUI
    {
        public const string ND_HOME = "ScreenHome";
        public const string ND_ROOM = "ScreenRoom";

        readonly SOLNOTECBaseDevice device;
        readonly CPLLCSDKDeviceSettings settings;

        public CPLLCSDKExtensionUIScreen(CPLLCSDKExtension owner, SOLNOTECBaseDevice device, CPLLCSDKDeviceSettings settings, int order) : base(owner)
        {
            this.device = device;
            this.settings = settings;
        }

        /// <summary>
        /// Asks for the placement only when the settings prompt for the screen.
        /// </summary>
        public void establishAttributes()
        {
            if (!settings.promptScreen)
                return;
            owner.nd.addBoolean(ND_HOME, "Show " + device.Name + " on the home screen", "Screen", settings.defHome, false, false);
            owner.nd.addBoolean(ND_ROOM, "Show " + device.Name + " in its room", "Screen", settings.defRoom, false, false);
        }

        public void retrieveAttributes()
        {
            settings.hasHome = settings.promptScreen ? owner.nd.getBool(ND_HOME) : settings.defHome;
            settings.hasRoom = settings.promptScreen ? owner.nd.getBool(ND_ROOM) : settings.defRoom;
        }
    }
}

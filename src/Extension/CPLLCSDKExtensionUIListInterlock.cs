/*
 * A button list whose buttons interlock: setting a mode makes it the one active mode.
 */
using SOLNOTEC.BaseClass;

namespace SOLNOTEC.SDK.Extension
{
    public class CPLLCSDKExtensionUIListInterlock : CPLLCSDKExtensionUIButtonList
    {
        /// <summary>
        /// The active mode; empty while none is set.
        /// </summary>
        public string Current { get; private set; } = string.Empty;

        public CPLLCSDKExtensionUIListInterlock(ICPLLCOwner owner, string coverType, int order, string item, int number)
            : base(owner, coverType, order, item, number)
        {
        }

        public void setMode(string mode)
        {
            Current = mode;
        }
    }
}

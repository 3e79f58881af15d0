/*
 * A list of buttons for one item, such as the modes of a device.
 */
using SOLNOTEC.BaseClass;

namespace SOLNOTEC.SDK.Extension
{
    public class CPLLCSDKExtensionUIButtonList
    {
        protected readonly ICPLLCOwner owner;
        protected readonly string coverType;
        protected readonly string item;
        protected readonly int number;

        public CPLLCSDKExtensionUIButtonList(ICPLLCOwner owner, string coverType, int order, string item, int number)
        {
            this.owner = owner;
            this.coverType = coverType;
            this.item = item;
            this.number = number;
        }
    }
}

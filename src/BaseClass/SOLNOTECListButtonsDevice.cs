/*
 * The device a button list stands for.
 */
namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECListButtonsDevice : SOLNOTECBaseDevice
    {
    }
}

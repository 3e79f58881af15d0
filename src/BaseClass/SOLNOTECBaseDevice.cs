/*
 * The device a driver stands for, as the host shows it.
 */
namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECBaseDevice
    {
        public string Name;
        public string URL;
    }
}

/*
 * Plain holder for five string properties describing a USB device. It has no logic, and every
 * property starts null.
 */
namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    class USBDevice
    {
        public string DeviceLabel
        {
            get;
            set;
        }

        public string PID
        {
            get;
            set;
        }

        public string VID
        {
            get;
            set;
        }

        public string ADDRESS_NUMBER
        {
            get;
            set;
        }

        public string SYMBOLIC_NAME
        {
            get;
            set;
        }
    }
}

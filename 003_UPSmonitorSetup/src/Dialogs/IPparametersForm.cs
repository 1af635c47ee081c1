/*
 * Edits five IPv4 addresses through AddressDialog: the caller fills the byte arrays below, Load
 * shows them in the boxes, and OK writes them back.
 */
namespace UPSmonitorSetup.Dialogs
{
    /// <summary>
    /// Shows and edits the device's IP address, default gateway, subnet mask and DNS servers.
    /// </summary>
    public partial class IPparametersForm : AddressDialog
    {
        public byte[] ipaddress = new byte[4];
        public byte[] defaultgateway = new byte[4];
        public byte[] subnetmask = new byte[4];
        public byte[] DNS1 = new byte[4];
        public byte[] DNS2 = new byte[4];

        public IPparametersForm()
        {
            InitializeComponent();
        }

        protected override ControlsLib.MaskedTextBox[] Boxes
        {
            get { return new ControlsLib.MaskedTextBox[] { mtbIPaddress, mtbDefaultGateway, mtbSubnetMask, mtbDNS1, mtbDNS2 }; }
        }

        /// <summary>
        /// Same order as Boxes, because the base class pairs both arrays by index and copies into
        /// these very field arrays.
        /// </summary>
        protected override byte[][] Addresses
        {
            get { return new byte[][] { ipaddress, defaultgateway, subnetmask, DNS1, DNS2 }; }
        }
    }
}

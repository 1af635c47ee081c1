namespace UPSmonitorSetup.Dialogs
{
    /// <summary>
    /// Shows and edits the address the device sends its traps to.
    /// </summary>
    public partial class IPtrapAddressForm : AddressDialog
    {
        public byte[] ipaddress = new byte[4];

        public IPtrapAddressForm()
        {
            InitializeComponent();
        }

        protected override ControlsLib.MaskedTextBox[] Boxes
        {
            get { return new ControlsLib.MaskedTextBox[] { mtbIPaddress }; }
        }

        protected override byte[][] Addresses
        {
            get { return new byte[][] { ipaddress }; }
        }
    }
}

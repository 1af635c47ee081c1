using System;
using System.Windows.Forms;

namespace UPSmonitorSetup.Dialogs
{
    /// <summary>
    /// A dialog of IP entry boxes, each showing a 4-byte address; read-only when onlyread. OK takes
    /// the boxes back into the addresses; cancel stays true unless OK closed it.
    /// </summary>
    public abstract class AddressDialog : Form
    {
        public bool onlyread;
        public bool cancel = true;

        protected abstract ControlsLib.MaskedTextBox[] Boxes { get; }

        protected abstract byte[][] Addresses { get; }

        protected void AddressDialog_Load(object sender, EventArgs e)
        {
            ControlsLib.MaskedTextBox[] boxes = Boxes;
            byte[][] addresses = Addresses;
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Text = addresses[i][0] + "." + addresses[i][1] + "." + addresses[i][2] + "." + addresses[i][3];
                boxes[i].ReadOnly = onlyread;
            }
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            if (!onlyread && !TakeAddresses())
                return;

            cancel = false;
            Close();
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Copies every box into its address; false, with a message, when a box holds no whole address.
        private bool TakeAddresses()
        {
            ControlsLib.MaskedTextBox[] boxes = Boxes;
            byte[][] taken = new byte[boxes.Length][];
            for (int i = 0; i < boxes.Length; i++)
            {
                string[] parts = boxes[i].Text.Split('.');
                taken[i] = new byte[4];
                if (parts.Length != 4 || !byte.TryParse(parts[0], out taken[i][0]) || !byte.TryParse(parts[1], out taken[i][1])
                    || !byte.TryParse(parts[2], out taken[i][2]) || !byte.TryParse(parts[3], out taken[i][3]))
                {
                    MessageBox.Show("Invalid IP address: " + boxes[i].Text, "Info");
                    boxes[i].Focus();
                    return false;
                }
            }
            byte[][] addresses = Addresses;
            for (int i = 0; i < boxes.Length; i++)
                taken[i].CopyTo(addresses[i], 0);
            return true;
        }
    }
}

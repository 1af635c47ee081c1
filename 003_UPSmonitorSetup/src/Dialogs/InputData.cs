using System;
using System.Windows.Forms;

namespace UPSmonitorSetup.Dialogs
{
    /// <summary>
    /// Asks for a whole number under a caption. With check set, a value outside min..max is refused
    /// and the dialog stays open. cancel stays true unless OK took a value.
    /// </summary>
    public partial class InputData : Form
    {
        public int result;
        public bool cancel = true;

        private int min;
        private int max;
        private bool check;

        public InputData(string caption, int min, int max, bool check)
        {
            InitializeComponent();

            this.Text = caption;
            lblCaption.Text = caption + (check ? " (" + min + " - " + max + ")" : "");
            this.min = min;
            this.max = max;
            this.check = check;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int value;

            if (!int.TryParse(tbValue.Text, out value))
            {
                MessageBox.Show("Enter a whole number!", "Info");
                return;
            }

            if (check && (value < min || value > max))
            {
                MessageBox.Show("Value out of range (" + min + " - " + max + ")!", "Info");
                return;
            }

            result = value;
            cancel = false;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

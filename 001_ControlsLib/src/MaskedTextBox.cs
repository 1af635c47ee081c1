using System.Windows.Forms;

namespace ControlsLib
{
    /// <summary>
    /// The input masks of a MaskedTextBox.
    /// </summary>
    public enum Mask
    {
        None,
        IPAddress
    }

    /// <summary>
    /// A TextBox that, with Masked set to Mask.IPAddress, lets a user type only an IPv4 address:
    /// digits and dots, four parts, each 0-255. Its Text is the dotted address.
    /// </summary>
    public class MaskedTextBox : TextBox
    {
        private Mask masked = Mask.None;

        public Mask Masked
        {
            get { return masked; }
            set { masked = value; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (masked == Mask.IPAddress && !char.IsControl(e.KeyChar))
            {
                string text = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
                e.Handled = !IsPartOfAddress(text);
            }
            base.OnKeyPress(e);
        }

        // True while the text can still grow into an address: at most four parts, each of at most
        // three digits and no more than 255.
        private static bool IsPartOfAddress(string text)
        {
            string[] parts = text.Split('.');
            if (parts.Length > 4)
                return false;
            foreach (string part in parts)
            {
                if (part.Length > 3)
                    return false;
                foreach (char c in part)
                {
                    if (c < '0' || c > '9')
                        return false;
                }
                if (part.Length > 0 && int.Parse(part) > 255)
                    return false;
            }
            return true;
        }
    }
}

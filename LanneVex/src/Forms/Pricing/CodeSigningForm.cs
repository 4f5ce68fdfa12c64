using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Code Signing prices (product 350).
    /// </summary>
    public class CodeSigningForm : PricingForm
    {
        public CodeSigningForm(ComboBox validity) : base(validity, "350", "Code Signing")
        {
        }
    }
}

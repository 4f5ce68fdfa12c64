using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Multi-Domain UCC SSL prices (product 101).
    /// </summary>
    public class MultidomainUccSslForm : PricingForm
    {
        public MultidomainUccSslForm(ComboBox validity) : base(validity, "101", "Multi-Domain UCC SSL")
        {
        }
    }
}

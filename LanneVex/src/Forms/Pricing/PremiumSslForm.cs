using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Premium SSL prices (product 107).
    /// </summary>
    public class PremiumSslForm : PricingForm
    {
        public PremiumSslForm(ComboBox validity) : base(validity, "107", "Premium SSL")
        {
        }
    }
}

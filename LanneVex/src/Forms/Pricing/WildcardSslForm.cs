using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Wildcard SSL prices (product 105).
    /// </summary>
    public class WildcardSslForm : PricingForm
    {
        public WildcardSslForm(ComboBox validity) : base(validity, "105", "Wildcard SSL")
        {
        }
    }
}

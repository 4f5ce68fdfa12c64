using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Enterprise EV UCC SSL prices (product 100).
    /// </summary>
    public class EnterpriseEvUccSslForm : PricingForm
    {
        public EnterpriseEvUccSslForm(ComboBox validity) : base(validity, "100", "Enterprise EV UCC SSL")
        {
        }
    }
}

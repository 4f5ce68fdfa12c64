using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Enterprise EV SSL prices (product 102).
    /// </summary>
    public class EnterpriseEvSslForm : PricingForm
    {
        public EnterpriseEvSslForm(ComboBox validity) : base(validity, "102", "Enterprise EV SSL")
        {
        }
    }
}

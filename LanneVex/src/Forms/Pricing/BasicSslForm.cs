using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// Basic SSL prices (product 106).
    /// </summary>
    public class BasicSslForm : PricingForm
    {
        public BasicSslForm(ComboBox validity) : base(validity, "106", "Basic SSL")
        {
        }
    }
}

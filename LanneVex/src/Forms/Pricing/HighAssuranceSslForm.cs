using System.Windows.Forms;

namespace LanneVex.Forms.Pricing
{
    /// <summary>
    /// High Assurance SSL prices (product 103).
    /// </summary>
    public class HighAssuranceSslForm : PricingForm
    {
        public HighAssuranceSslForm(ComboBox validity) : base(validity, "103", "High Assurance SSL")
        {
        }
    }
}

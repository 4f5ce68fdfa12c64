// SCAFFOLD: placeholder so the app compiles; replaced by its issue's real code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex.Forms.Pricing
{
    public class WildcardSslForm : Form
    {
        public WildcardSslForm(ComboBox validity) { }
    }
}

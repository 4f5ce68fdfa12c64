/*
 * Shows the subject fields of a SettingValue without allowing edits. The constructor stores the
 * object. When the form is first shown, each of the nineteen text boxes is filled from one
 * property and then disabled. Closing the form is the only action.
 */
using System;
using System.Windows.Forms;

namespace LanneVex.Forms
{
    public partial class ViewAttestationRequestForm : Form
    {
        /// <summary>
        /// Read only by the Shown handler; if it is null, that handler throws when the form
        /// appears.
        /// </summary>
        SettingValue setting;

        public ViewAttestationRequestForm(SettingValue setting)
        {
            InitializeComponent();

            this.setting = setting;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on Shown, the first time the form is displayed, rather than during construction.
        /// </summary>
        private void ViewAttestationRequestForm_Shown(object sender, EventArgs e)
        {
            // MaxLength 64 limits only typed input, so longer values set here are shown in full.
            txFirstName.Text = setting.FirstName;
            // Disabling the box greys it out and stops focus, so the value cannot be edited or
            // selected.
            txFirstName.Enabled = false;

            txLastName.Text = setting.LastName;
            txLastName.Enabled = false;

            txtEmail.Text = setting.Email;
            txtEmail.Enabled = false;

            txtPhone.Text = setting.Phone;
            txtPhone.Enabled = false;

            txtTitle.Text = setting.Title;
            txtTitle.Enabled = false;

            txtExt.Text = setting.Ext;
            txtExt.Enabled = false;

            txtFax.Text = setting.Fax;
            txtFax.Enabled = false;

            txtOrg.Text = setting.Organization;
            txtOrg.Enabled = false;

            txtDept.Text = setting.Department;
            txtDept.Enabled = false;

            // The first street box takes Street, which has no number, while the next two take
            // Street2 and Street3.
            txtStreet1.Text = setting.Street;
            txtStreet1.Enabled = false;

            txtStreet2.Text = setting.Street2;
            txtStreet2.Enabled = false;

            txtStreet3.Text = setting.Street3;
            txtStreet3.Enabled = false;

            txtPoBox.Text = setting.PostOfficeBox;
            txtPoBox.Enabled = false;

            // The property name is lowercase here, unlike its neighbours.
            txtLocality.Text = setting.locality;
            txtLocality.Enabled = false;

            txtState.Text = setting.State;
            txtState.Enabled = false;

            txtPostalCode.Text = setting.PostalCode;
            txtPostalCode.Enabled = false;

            txtCountry.Text = setting.Country;
            txtCountry.Enabled = false;

            txtRegNo.Text = setting.RegistrationNumber;
            txtRegNo.Enabled = false;

            txtDunsNo.Text = setting.DunsNumber;
            txtDunsNo.Enabled = false;
        }
    }
}

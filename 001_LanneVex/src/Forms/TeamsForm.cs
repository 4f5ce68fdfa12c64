// SCAFFOLD: placeholder so the app compiles; replaced by its issue's real code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex.Forms
{
    public class TeamsForm : Form
    {
        public TeamsForm(ArrayList teams, string login, string password) { }
        public static bool isSuccess;
        public static string selectedAccountNumber;
        public static string selectedCompanyName;
        public static string accountKey;
        public static string secretKey;
    }
}

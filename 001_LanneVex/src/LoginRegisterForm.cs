// SCAFFOLD: placeholder so the app compiles; replaced by its issue's real code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace LanneVex
{
    public class LoginRegisterForm : Form
    {
        public LoginRegisterForm() { }
        public LoginRegisterForm(bool loginNeeded) { }
        public LoginRegisterForm(API.UserLoginRequest request, API.UserLoginResponse response) { }
        public API.UserLoginRequest UserLoginRequestData { get; set; }
        public API.UserLoginResponse UserLoginResponseData { get; set; }
    }
}

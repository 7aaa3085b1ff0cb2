/*
 * Login screen. A button click, or Return in the password box, passes the entered username and
 * password to Connection.Connect, always with the local-server option off. Any connection error's
 * message is shown in the status label and its tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PriroLin.Client.Properties;
using System.Windows.Input;
using PriroLin.Client.Classes;

namespace PriroLin.Client.Controls.Menu
{
    sealed partial class Login : UserControl
    {
        public Login()
        {
            InitializeComponent();
        }

        private void ProcessLogin()
        {
            try
            {
                bool useLocal = false;
                    
                Connection.Connect(txtUsername.Text, txtPassword.Password, useLocal);
            }
            catch (Exception e)
            {
                lblStatus.Content = e.Message;
                lblStatus.ToolTip = e.Message;
            }
        }

        private void BtnLoginClick(object sender, RoutedEventArgs e)
        {
            ProcessLogin();
        }

        private void TxtPasswordKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ProcessLogin();
            }
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)

        {
            // Shared focus handler for text and password boxes; it selects all content so typing
            // replaces it.
            if (sender is TextBox)
            {
                (sender as TextBox).SelectAll();
            }
            else if (sender is PasswordBox)
            {
                (sender as PasswordBox).SelectAll();
            }
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            this.txtUsername.Focus();
        }
    }
}

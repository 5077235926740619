/*
 * Login page whose layout comes from InitializeComponent; the three IMenuPage handlers are empty,
 * so menu, dropdown and container presses do nothing here.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Interfaces;
using Plugin.Settings;
using System;
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Views
{
    public partial class LoginPage : ContentPage, IMenuPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        public void OnDropdownItemPressed()
        {
        }

        public void OnMainContainerPressed(object sender, EventArgs e)
        {
        }

        public void OnMenuItemPressed()
        {
        }
    }
}

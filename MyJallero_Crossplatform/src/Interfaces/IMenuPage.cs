/*
 * Contract for menu pages: handlers for dropdown items, menu items, and main-container taps.
 */
using System;

using Xamarin.Forms;

namespace MyJallero_Crossplatform.Interfaces
{
    public interface IMenuPage
    {
        void OnDropdownItemPressed();
        void OnMenuItemPressed();
        void OnMainContainerPressed(object sender, EventArgs e);
    }
}

/*
 * Code-behind for the bank editing view; it only loads its compiled XAML layout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditBankView : ContentView
    {
        public EditBankView()
        {
            InitializeComponent();
        }
    }
}

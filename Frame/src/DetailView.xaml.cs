/*
 * Code-behind for a XAML view whose only handler awaits Service_界面跳转.CloseDialog when the close
 * button is clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailView : ContentView
    {
        public DetailView()
        {
            InitializeComponent();
        }

        async void Close_Clicked(object sender, EventArgs e)
        {
            await Service_界面跳转.CloseDialog();
        }
    }
}

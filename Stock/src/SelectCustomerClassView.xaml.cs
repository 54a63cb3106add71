/*
 * Code-behind that forwards a chosen customer class to SelectedCustomerClass_Command, then clears
 * the selection so the row can be picked again. The null selection that clearing raises is
 * skipped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCustomerClassView : ContentView
    {
        public SelectCustomerClassView()
        {
            InitializeComponent();
        }

        SelectCustomerClassViewModel vm { get { return BindingContext as SelectCustomerClassViewModel; } }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.SelectedCustomerClass_Command.Execute(e.SelectedItem);
            listView.SelectedItem = null;
        }
    }
}

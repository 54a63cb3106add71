/*
 * Code-behind that forwards the chosen customer to SelectCustomerViewModel.SelectCustomer_Command.
 * A null selection is ignored, and the selection is left in place.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCustomerView : ContentView
    {
        public SelectCustomerView()
        {
            InitializeComponent();
        }

        void listview_顾客_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((SelectCustomerViewModel)BindingContext).SelectCustomer_Command.Execute(e.SelectedItem);
        }
    }
}

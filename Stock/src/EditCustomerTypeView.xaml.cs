/*
 * Code-behind for the customer type editing view. Each change to the discount entry's text runs
 * the view model's text-changed command with no argument.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCustomerTypeView : ContentView
    {
        public EditCustomerTypeView()
        {
            InitializeComponent();
        }

        EditCustomerTypeViewModel vm { get { return BindingContext as EditCustomerTypeViewModel; } }

        void Entry_折扣_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TextChanged_Command.Execute(null);
        }
    }
}

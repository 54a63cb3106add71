/*
 * Code-behind that sends each tapped item to SelectOperatorViewModel.SelectedOperator_Command. It
 * uses ItemTapped, which fires on every tap, including a tap on the row that is already selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOperatorView : ContentView
    {
        public SelectOperatorView()
        {
            InitializeComponent();
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((SelectOperatorViewModel)BindingContext).SelectedOperator_Command.Execute(e.Item);
        }
    }
}

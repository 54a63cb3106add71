/*
 * Code-behind that passes every list selection, null included, to
 * SelectLibViewModel.SelectLib_Command, which returns at once on null.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLibView : BaseContentPage
    {
        public SelectLibView()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((SelectLibViewModel)BindingContext).SelectLib_Command.Execute(e.SelectedItem);
        }
    }
}

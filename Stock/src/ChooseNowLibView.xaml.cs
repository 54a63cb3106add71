/*
 * Dialog view that passes a tapped row to SelectedNowLib_Command, then clears the selection so the
 * same row can be chosen again.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class ChooseNowLibView : ContentView
    {
        public ChooseNowLibView()
        {
            InitializeComponent();
        }

        void listview_NowLib_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((ChooseNowLibViewModel)BindingContext).SelectedNowLib_Command.Execute(e.SelectedItem);
            listview_NowLib.SelectedItem = null;
        }
    }
}

/*
 * Code-behind for the stock-library management page. Once a LibManagerViewModel becomes the
 * binding context it receives the page's title bar view, and a selected list row is handed to that
 * model's detail-query command.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibManagerView : BaseContentPage
    {
        public LibManagerView()
        {
            InitializeComponent();
        }

        LibManagerViewModel vm { get { return BindingContext as LibManagerViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null; returning here keeps
            // that second call from running the command.
            if (e.SelectedItem == null) return;
            vm.QueryLibDetail_Command.Execute(e.SelectedItem);
            listView.SelectedItem = null;
        }
    }
}

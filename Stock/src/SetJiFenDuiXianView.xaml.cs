/*
 * Page code-behind that gives TopTitleBtnView to its SetJiFenDuiXianViewModel. A list selection
 * runs QueryJiFenDetail_Command and is then cleared, so the same row can be chosen again.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetJiFenDuiXianView : BaseContentPage
    {
        public SetJiFenDuiXianView()
        {
            InitializeComponent();
        }

        SetJiFenDuiXianViewModel vm { get { return BindingContext as SetJiFenDuiXianViewModel; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every OnAppearing, so the title view is assigned again each time the
            // page returns.
            vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.QueryJiFenDetail_Command.Execute(e.SelectedItem);
            listView.SelectedItem = null;
        }
    }
}

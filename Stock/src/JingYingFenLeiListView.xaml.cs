/*
 * Business-category picker page. When it appears, it passes the title button view to the view
 * model. A tapped row goes to Select_Command and is then deselected.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JingYingFenLeiListView : BaseContentPage
    {
        public JingYingFenLeiListView()
        {
            InitializeComponent();
        }

        JingYingFenLeiListViewModel vm { get { return BindingContext as JingYingFenLeiListViewModel; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.Select_Command.Execute(e.SelectedItem);
            // Deselecting raises ItemSelected with null, which the early return catches, and lets
            // the same row be tapped again.
            listView.SelectedItem = null;
        }
    }
}

/*
 * Page code-behind for YuShou_GukeManagerViewModel. The SearchCond message toggles the search
 * panel, and the 查询 button reloads with false and hides the panel. A chosen row goes to
 * SelectCustomer_Command, and showing the last row asks for more.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuShou_GukeManagerView : BaseContentPage
    {
        public YuShou_GukeManagerView()
        {
            InitializeComponent();
            // 标题栏查询按钮：显示或隐藏查询条件
            MessagingCenter.Subscribe<YuShou_GukeManagerViewModel>(this, "SearchCond", sender => SearchLayout.IsVisible = !SearchLayout.IsVisible);
        }

        YuShou_GukeManagerViewModel vm { get { return BindingContext as YuShou_GukeManagerViewModel; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.TitleView = TopTitleBtnView;
        }

        void myListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.SelectCustomer_Command.Execute(e.SelectedItem);
            myListView.SelectedItem = null;
        }

        void myListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Asks for more only once at least 页长 rows are loaded. For example, with 页长 20, a list
            // of 12 rows never triggers a load, while with 20 rows the appearance of row 20 runs
            // RefreshCustomer_Command(true).
            if (vm.customers != null && vm.customers.Count >= global_Set.Instance.页长 && vm.customers[vm.customers.Count - 1] == e.Item)
                vm.RefreshCustomer_Command.Execute(true);
        }

        void btn_查询_Clicked(object sender, System.EventArgs e)
        {
            vm.RefreshCustomer_Command.Execute(false);
            SearchLayout.IsVisible = false;
        }
    }
}

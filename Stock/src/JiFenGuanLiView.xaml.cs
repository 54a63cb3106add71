/*
 * Points management page with paged loading. Each time it appears, it gives its title button view
 * to the view model. The last row coming into view can trigger loading the next page.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenGuanLiView : BaseContentPage
    {
        public JiFenGuanLiView()
        {
            InitializeComponent();
        }

        JiFenGuanLiViewModel vm { get { return BindingContext as JiFenGuanLiViewModel; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.TitleView = TopTitleBtnView;
        }

        // 最后一行出现时加载下一页
        void listView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Loads more only when a customer is chosen, at least 20 rows exist and the appearing
            // item is the last row. For example, with 20 rows the 20th row appearing runs the
            // command with true; with 15 rows nothing runs.
            if (vm.customerID != 0 && vm.JiFenBianHuas.Count >= 20 && vm.JiFenBianHuas[vm.JiFenBianHuas.Count - 1] == e.Item)
                vm.RefreshJiFenGuanLi_Command.Execute(true);
        }
    }
}

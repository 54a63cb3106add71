/*
 * Code-behind for the ReportLossView page. It gives TopTitleBtnView to the bound
 * ReportLossViewModel, runs RefreshPiaoOld_Command with false whenever the view model reports
 * QueryDateTime_old, and turns a list selection into EditPiao_Command.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 报损单（报溢单）列表：新建的单据与按天列出的已审核单据
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportLossView : BaseContentPage
    {
        public ReportLossView()
        {
            InitializeComponent();
        }

        ReportLossViewModel vm { get { return BindingContext as ReportLossViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm == null)
                return;
            vm.TitleView = TopTitleBtnView;
            // 换了日期就重新读已审核的单据
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "QueryDateTime_old")
                    vm.RefreshPiaoOld_Command.Execute(false);
            };
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }
    }
}

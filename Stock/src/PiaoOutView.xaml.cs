/*
 * Sales-out sheet list, shared with the return list through the empty PiaoOutTuiHuoView subclass.
 * The two view models share only member names, so every property and command is fetched by name
 * through reflection in Get and Cmd. Binding gives the model the title bar view and reloads the
 * approved list when QueryDateTime_old changes. Selecting a row opens a sheet, and the last
 * visible row of either list requests the next page.
 */
using Frame;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 销售出库票列表（草稿、按天的已审核票）；销售退货票列表 PiaoOutTuiHuoView 用同一界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutView : BaseContentPage
    {
        public PiaoOutView()
        {
            InitializeComponent();
        }

        // PiaoOutViewModel 与 PiaoOutTuiHuoViewModel 的命令与属性同名
        internal static object Get(object vm, string name) { return vm.GetType().GetProperty(name).GetValue(vm); }
        /// <summary>
        /// Names must match the model exactly: GetProperty returns null for a missing name, and the
        /// GetValue call in Get then throws.
        /// </summary>
        ICommand Cmd(string name) { return (ICommand)Get(BindingContext, name); }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (!(BindingContext is ViewModelBase vm))
                return;
            vm.TitleView = TopTitleBtnView;
            // 已审核的票按天列出：换了日期就重新读
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "QueryDateTime_old")
                    Cmd("RefreshPiaoOld_Command").Execute(false);
            };
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            Cmd("EditPiao_Command").Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }

        //翻页
        void listview_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The sender picks the suffix: listview_News reads Piaoinfo_News and pages with
            // RefreshPiaoNew_Command, and any other list uses the Olds pair.
            string name = sender == listview_News ? "News" : "Olds";
            IList list = (IList)Get(BindingContext, "Piaoinfo_" + name);
            if (list != null && list[list.Count - 1] == e.Item)
                Cmd(name == "News" ? "RefreshPiaoNew_Command" : "RefreshPiaoOld_Command").Execute(true);
        }
    }

    /// <summary>
    /// 销售退货票列表
    /// </summary>
    public class PiaoOutTuiHuoView : PiaoOutView
    {
    }
}

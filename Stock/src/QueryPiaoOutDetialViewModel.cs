/*
 * Shows the line items of one sales ticket, passed in as navigation data, and lets the user choose
 * which columns the list shows. InitializeAsync sets up the column settings, defaulting to four
 * columns on the first open, passes them through the base class, then loads the items. The column
 * dialog reports its choice through the MessagingCenter message "SelectDgvColumn". The handler
 * saves that choice, scrolls the list to the top and reloads it. Closing the page removes the
 * subscription.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class QueryPiaoOutDetialViewModel : ListViewModelBase
    {
        #region  命令
        /// <summary>
        /// Static, so every instance of this view model shares these values; InitializeAsync
        /// overwrites them each time the page opens.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async(obj) =>
                {
                    await RefreshPiaoAsync(obj);
                });
            }
        }
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Rereads the saved selection, stored under the type's full name and falling
                    // back to all columns, so the dialog opens showing the current choice.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
                    await Service_界面跳转.ShowdgvDialog(base.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
                });
            }
        } 
        #endregion

        #region 声明

        private System.Collections.ObjectModel.ObservableCollection<ZhangOutQuery> _zhangInQueryByPiaoIDs;
        public System.Collections.ObjectModel.ObservableCollection<ZhangOutQuery> zhangInQueryByPiaoIDs
        {
            get { return _zhangInQueryByPiaoIDs; }
            set
            {
                _zhangInQueryByPiaoIDs = value;
                OnPropertyChanged("zhangInQueryByPiaoIDs");
            }
        }

        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }
        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set
            {
                _销售票ID = value;
                OnPropertyChanged("销售票ID");
            }
        } 
        #endregion

        #region  基础事件
        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
            AllColumnNames = "数量,单位,卖价,销售额,批号,序列号,条码,品牌,仓库名称,帐备注,商品备注";
            if (global_Set.Instance.NoFirstOpenPiaoOutDetail == false)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "数量,单位,卖价,销售额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            // The values go into the base properties before base.InitializeAsync and are copied
            // back after it, so any change the base makes to them reaches the statics.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenPiaoOutDetail = true;
            zhangInQueryByPiaoIDs = null;
            IsShowMenu = true;

            页号 = 1;
            销售票ID = 0;
            if (navigationData != null)
            {
                // This is an exact type match, so an instance of a type derived from PiaoOutQuery
                // loads nothing.
                if (navigationData.GetType() == typeof(PiaoOutQuery))
                {
                    PiaoOutQuery Item = (PiaoOutQuery)navigationData;
                    // Writing the backing field directly raises no change notification for 销售票ID.
                    _销售票ID = Item.销售票ID;
                    RefreshPiaoAsync(true);
                }
            }
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The dialog sends the type that opened it, so selections made from other view
                // models' pages are ignored here.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                this.BaseAllColumnNames = AllColumnNames;//供所有模型使用
                this.BaseSelectedColumnNames = SelectedColumnNames;//供所有模型使用
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send<QueryPiaoOutDetialViewModel>(this, "ScrollTop");
                // Passing false makes this a fresh load: the page number goes back to 1 and the
                // list is cleared first.
                RefreshPiao_Command.Execute(false);
            }, null);
        }

        private async Task RefreshPiaoAsync(bool is追加)
        {
            // A non-append load drops the list, so the bound view empties before the query runs.
            if (is追加 == false)
            {
                页号 = 1;
                this.zhangInQueryByPiaoIDs = null;
            }
            // The query takes only the ticket ID; 页号 is not passed to it.
            BizResult<PiaoOutZhangOutCustomerQuery> result = Biz_所有业务.libOut_查询.Query_一张销售单(this.销售票ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                base.Toast(result.ErrorMessage);
                return;
            }
            if (this.zhangInQueryByPiaoIDs == null)
            {
                this.zhangInQueryByPiaoIDs = new System.Collections.ObjectModel.ObservableCollection<ZhangOutQuery>();
            }
            // Only a non-empty result adds rows and advances the page. For example, a first load
            // that returns 3 rows leaves 页号 at 2.
            if (result.Result_Data != null && result.Result_Data.zhang != null && result.Result_Data.zhang.Count != 0)
            {
               this.zhangInQueryByPiaoIDs.AddRange<ZhangOutQuery>(result.Result_Data.zhang);
                 页号++;
            }
        }
        public override void OnEvent_请求弹出菜单列表()
        {

            Service_对话框.ActionSheet(GetType(),
                                                 "",
                                                 new ActionSheetOption("自定义列", () =>
                                                 {
                                                     // The command ignores this argument and rereads the
                                                     // saved selection itself.
                                                     OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                                                 }));

        }
        public override bool OnEvent_关闭页()
        {
            // Without this, the closed page would keep receiving column changes and reloading.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        } 
        #endregion

    }
}

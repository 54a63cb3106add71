/*
 * Backs a page that lists the line items of one sales order, identified by 销售票ID. InitializeAsync
 * adds a menu button, seeds and reads the user's visible-column choice from a global settings
 * store keyed by this type's full name, passes the column names through the base class, and loads
 * items when navigation data is a Query_PiaoOutOrder. RefreshPiaoAsync asks the business layer for
 * the order, shows any error as a toast, and appends the returned rows to the bound collection. A
 * "SelectDgvColumn" subscription stores a new column choice, scrolls to the top and reloads;
 * closing the page removes that subscription.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Timers;
using Xamarin.Forms.Internals;


namespace Stock
{
    /// <summary>
    /// 查询帐
    /// </summary>
    public class QueryPiaoOutOrderDetailViewModel : ListViewModelBase
    {
        public QueryPiaoOutOrderDetailViewModel()
        {
        }

        /// <summary>
        /// Static, so every instance of this view model shares the same comma-separated column
        /// list.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";

        public static string SelectedColumnNames { get; set; } = "";

        private ObservableCollection<QueryZhangOutOrder> _zhangInQueryByPiaoIDs;

        private int _页号;
        private int _销售票ID;

        /// <summary>
        /// 刷新票
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async (bool obj) =>
                {
                    await RefreshPiaoAsync(obj);
                });
            }
        }

        /// <summary>
        /// 弹出提示框__自定义列
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (object info) =>
                {
                    // Re-reads the saved choice, falling back to all columns; the dialog gets this
                    // type so its reply can be matched in the subscription below.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
                    await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));

                });
            }
        }

        public ObservableCollection<QueryZhangOutOrder> zhangInQueryByPiaoIDs
        {
            get
            {
                return _zhangInQueryByPiaoIDs;
            }
            set
            {
                _zhangInQueryByPiaoIDs = value;
                OnPropertyChanged("zhangInQueryByPiaoIDs");
            }
        }

        public int 页号
        {
            get
            {
                return _页号;
            }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        public int 销售票ID
        {
            get
            {
                return _销售票ID;
            }
            set
            {
                _销售票ID = value;
                OnPropertyChanged("销售票ID");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));


            // Comma-separated names of every column the user may pick from in the column dialog.
            AllColumnNames = "数量,单位,售价,订单总额,条码,品牌,状态,帐备注,商品备注";
            //如果是第一次使用，则初始化一些数据，防止出现数据异常
            if (!global_Set.Instance.NoFirstOpenPiaoOutOrderDetail)
            {
                // On first open this stores four default columns, so the lookup below returns them
                // rather than falling back to all nine.
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "数量,单位,售价,订单总额");

            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            // 过滤列
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;


            // The columns are handed to the base class before its initialization and read back
            // afterwards, so any values the base changes are kept here.
            base.InitializeAsync(navigationData);

            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            SetListViewRowHeight();  //设置行高

            global_Set.Instance.NoFirstOpenPiaoOutOrderDetail = true;

            zhangInQueryByPiaoIDs = null;
            IsShowMenu = true;

            页号 = 1;
            销售票ID = 0;

            if (navigationData != null)
            {
                if (navigationData.GetType() == typeof(Query_PiaoOutOrder))
                {
                    Query_PiaoOutOrder tempData = (Query_PiaoOutOrder)navigationData;
                    // Sets the backing field, so no change notification is raised;
                    // RefreshPiaoAsync contains no await, so this un-awaited call runs to
                    // completion before the subscription below is registered.
                    _销售票ID = tempData.订单票ID;
                    RefreshPiaoAsync(true);
                }
            }


            //注册选择列的订阅
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Every subscriber receives this message, so dialogs opened by other view model
                // types are ignored.
                if (sender.parentWindowType != GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;

                SetListViewRowHeight();  //设置行高

                // 将用户选择保存起来
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                // 返回后，让界面刷新
                MessagingCenter.Send<QueryPiaoOutOrderDetailViewModel>(this, "ScrollTop");
                // Passing false resets the page number to 1 and clears the list before reloading
                // with the new columns.
                RefreshPiao_Command.Execute(false);
            });
        }

        #region 私有方法



        /// <summary>
        /// With is追加 true, rows are appended to the current list; with false, the list is dropped
        /// and 页号 returns to 1 first.
        /// </summary>
        private async Task RefreshPiaoAsync(bool is追加)
        {
            if (is追加 == false)
            {
               
                页号 = 1;
                zhangInQueryByPiaoIDs = null;
                
            }

            BizResult<Query_PiaoOutOrder_ByID> result = Biz_所有业务.libOut_订单.Query_一张销售订单(销售票ID);
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                Toast(result.ErrorMessage);
                return;
            }

            // After a reset the collection is replaced by a new instance, which reaches the view
            // through the property's change notification.
            if (zhangInQueryByPiaoIDs == null)
            {
                zhangInQueryByPiaoIDs = new ObservableCollection<QueryZhangOutOrder>();
            };

            //销售票网络库中存在   库存存在, 正常读取
            if (result.Result_Data != null)
            {
                if (result.Result_Data.zhangOutOrder != null)
                {
                    if (result.Result_Data.zhangOutOrder.Count > 0)
                    {
                        // A null or empty item list adds nothing and leaves 页号 unchanged;
                        // otherwise 页号 goes up by one, e.g. 1 to 2.
                        ToolHepler.AddRange<QueryZhangOutOrder>(zhangInQueryByPiaoIDs, result.Result_Data.zhangOutOrder);
                        页号++;
                    }
                }

            }
        }


        #endregion



        #region IphoneX菜单
        public override void OnEvent_请求弹出菜单列表()
        {
            // The sheet offers a single option, which opens the same column dialog as the menu
            // button.
            Service_对话框.ActionSheet(GetType(), "",
                       new ActionSheetOption("自定义列", () => { OpenDialog_SetDgv_Command.Execute(SelectedColumnNames); }));


        }
        #endregion


        #region 重写返回键__主要用来取消【选择列】订阅
        public override bool OnEvent_关闭页()
        {
            // Without this, a closed page would keep reacting to column choices made on later
            // instances of this type.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
        #endregion
    }


}

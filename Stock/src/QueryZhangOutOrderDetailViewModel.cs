/*
 * Pages sales order detail lines for a query handed over at navigation, and lets the user choose
 * which columns the list shows. InitializeAsync loads the saved column choice, seeding defaults on
 * the first open. It then takes the InitParameter, loads the first page and subscribes to
 * column-selection messages. Each selection is saved, scrolls the list to the top and reloads from
 * page one. RefreshPiao_Command appends pages to zhangOutQuery_PiaoOuts, while 页号 holds the number
 * of the next page to fetch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Xamarin.Forms;

using Frame;
using Acr.UserDialogs;

namespace Stock
{
    /// <summary>
    /// 订单明细
    /// </summary>
    public partial class QueryZhangOutOrderDetailViewModel : ListViewModelBase
    {
        /// <summary>
        /// Static, so every instance of this view model shares these comma-separated column lists.
        /// </summary>
        public static string AllColumnNames {get;set;} = "";
        public static string SelectedColumnNames { get;set; } = "";

        ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi> _zhangOutQuery_PiaoOuts;
        /// <summary>
        /// Next page to request: starts at 1 and advances only after a non-empty page is appended.
        /// </summary>
        int _页号;
        InitParameter _queryParameter;

        public ICommand RefreshPiao_Command
        {
            get
            {
                // false clears the list and restarts at page 1; true fetches the next page and
                // appends it.
                return new Command<bool>(async (obj) =>
                {
                    if(queryParameter == null)
                    {
                        return;
                    }
                    if (obj == false)//刷新
                    {
                        zhangOutQuery_PiaoOuts = null;
                        页号 = 1;
                    }
                    //如果是加载第二页，并且不足一页，就不往下了。有可能有了新的记录在第一页。
                    if (页号 == 2 && zhangOutQuery_PiaoOuts != null && zhangOutQuery_PiaoOuts.Count < global_Set.Instance.页长)
                    {
                        // With 页长 20 and only 15 rows from page 1, 页号 is 2 and no query is sent.
                        // This check applies only when 页号 is 2.
                        return;
                    }
                    var 票头 = Biz_所有业务.libOut_订单.Query_销售订单汇总明细(queryParameter.开始日期, queryParameter.结束日期, queryParameter.仓库ID,  页号,global_Set.Instance.页长,queryParameter.票状态,queryParameter.商品ID);
                    if (!string.IsNullOrEmpty(票头.ErrorMessage))
                    {
                        Toast(票头.ErrorMessage);
                        return;
                    }
                    // After a reset the list is null, so a fresh collection is created and the
                    // setter notifies the bound view.
                    if (zhangOutQuery_PiaoOuts == null)
                    {
                        zhangOutQuery_PiaoOuts = new ObservableCollection<Business.Query_ZhangOutOrder_HuiZong_MingXi>();
                    }
                    // A null or empty page leaves 页号 unchanged, so the next call requests the same
                    // page again.
                    if (票头.Result_Data != null && 票头.Result_Data.Count != 0)
                    {
                        zhangOutQuery_PiaoOuts.AddRange(票头.Result_Data);
                        页号++;
                    }
                });
            }
        }
        public ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi> zhangOutQuery_PiaoOuts
        {
            get
            {
                return _zhangOutQuery_PiaoOuts;
            }
            set
            {
                _zhangOutQuery_PiaoOuts = value;
                this.OnPropertyChanged("zhangOutQuery_PiaoOuts");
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
                this.OnPropertyChanged("页号");
            }
        }
        public InitParameter queryParameter
        {
            get
            {
                return _queryParameter;
            }
            set
            {
                _queryParameter = value;
                this.OnPropertyChanged("queryParameter");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
            AllColumnNames = $"录入日期,交货日期,票号,单据号,品名,规格,单位,数量,顾客分类,顾客所属区域,售价,顾客地址,联系电话,品牌,仓库名称,经办人,备注,条码,零售价,备注1,顾客分类2,商品备注,已销售,未出库,操作员,联系方式2,帐备注,商家编码";

            // On the very first open the stored choice is overwritten with four default columns.
            // The flag set below keeps later opens from resetting the user's choice.
            if (!global_Set.Instance.NoFirstOpenZhangOutOrderDetail)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "票号,录入日期,单据号,联系电话");
            }
            // Keyed by the type's full name; falls back to all columns when nothing is stored.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;

            base.InitializeAsync(navigationData);
            // Copied back after base initialization, so the statics hold whatever values the base
            // ends with.
            AllColumnNames = base.BaseAllColumnNames;
            SelectedColumnNames = base.BaseSelectedColumnNames;

            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenZhangOutOrderDetail = true;

            IsShowMenu = true;

            // Reset so that navigating without an InitParameter leaves both refresh commands
            // inert.
            queryParameter = null;
            页号 = 1;
            // Exact type match: an object of a derived type is not accepted.
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                queryParameter = (InitParameter)navigationData;
                // With 页号 just set to 1, this fetches the first page.
                RefreshPiao_Command.Execute(true);
                
            }
            //注册选择表格列
            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Column dialogs from other pages send the same message; only those opened for
                // this type are handled.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                base.BaseAllColumnNames = AllColumnNames;
                base.BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();

                // Saved under the same key that is read back at startup and when the dialog opens.
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                MessagingCenter.Send<QueryZhangOutOrderDetailViewModel>(this, "ScrollTop");
                // The selection changed, so rows are reloaded from page 1.
                RefreshPiao_Command.Execute(false);
            });
        }

        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (object info) =>
                {
                    // Re-reads the stored choice so the dialog starts from the last saved
                    // selection.
                    SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
                    await Frame.Service_界面跳转.ShowdgvDialog(this.TitleView, new Frame.SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
                });
            }
        }

        /// <summary>
        /// Filter passed as navigation data. It is used unchanged for paging and for the totals
        /// query.
        /// </summary>
        public class InitParameter
        {
            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public PiaoOutOrderState 票状态;
        }

    }

}

/*
 * Shows a paged list of rows from Query_销售商品, filtered by the InitParameter passed in as
 * navigation data. InitializeAsync sets up the column lists and hides the cost and profit columns
 * when the operator lacks the right to see them. It then loads the first page and subscribes to
 * the column-selection message. RefreshPiaoAsync either clears the list and restarts at page 1, or
 * appends the next page. The chosen columns are saved in Base_GlobalSet, keyed by this type's full
 * name, and the subscription is removed when the page closes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using static Stock.QueryPiao_ZhangOutDetialViewModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryPiao_ZhangOutDetialViewModel : Frame.ListViewModelBase
    {
        #region 子成员
        /// <summary>
        /// Static, so every instance shares these comma-separated column lists.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";
        #endregion
        #region 事件定义
        /// <summary>
        /// A new Command is built on each get. The bool argument is true to append the next page
        /// and false to reload from page 1.
        /// </summary>
        public ICommand RefreshPiao_Command => new Command<bool>(async (obj) => await RefreshPiaoAsync(obj));

        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async (info) =>
        {
            // Reads the saved selection again before the dialog opens, falling back to all columns
            // when nothing is saved.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            await Service_界面跳转.ShowdgvDialog(this.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));

        });
        #endregion
        #region 绑定字段
        private ObservableCollection<ZhangOutQueryHuiZong_MingXi> _zhangOutQuery_PiaoOuts;

        public ObservableCollection<ZhangOutQueryHuiZong_MingXi> zhangOutQuery_PiaoOuts
        {
            get { return _zhangOutQuery_PiaoOuts; }
            set
            {
                _zhangOutQuery_PiaoOuts = value;
                OnPropertyChanged("zhangOutQuery_PiaoOuts");
            }
        }

        /// <summary>
        /// This is the next page to fetch, counted from 1.
        /// </summary>
        private int _页号 = 0;

        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        private InitParameter _queryParameter;

        public InitParameter queryParameter
        {
            get { return _queryParameter; }
            set { _queryParameter = value; OnPropertyChanged("queryParameter"); }
        }
        #endregion
        #region 业务方法

        public override void InitializeAsync(object navigationData)
        {
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, this.OpenDialog_SetDgv_Command));
            AllColumnNames = "票号,时间,数量,单位,售价,销售额,利润,成本金额,仓库名称";
            if (global_Set.Instance.NoFirstOpenZhangOutDetail == false)
            {
                // Only on the first open is a default subset of columns saved, so later visits
                // keep the user's own choice.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "票号,时间,数量,单位,售价,销售额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            this.BaseAllColumnNames = AllColumnNames;
            this.BaseSelectedColumnNames = SelectedColumnNames;
            // 权限控制 成本金额 利润
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() == false)
            {
                // Removing a name leaves its commas behind. Removing 成本金额 and then 利润 from the
                // full list gives "…,销售额,,,仓库名称".
                this.BaseAllColumnNames = this.BaseAllColumnNames.Replace("成本金额", "");
                this.BaseSelectedColumnNames = this.BaseSelectedColumnNames.Replace("成本金额", "");
                this.BaseAllColumnNames = this.BaseAllColumnNames.Replace("利润", "");
                this.BaseSelectedColumnNames = this.BaseSelectedColumnNames.Replace("利润", "");
            }
            
            // Writes the filtered lists back into the statics, so the column dialog offers only
            // the permitted columns.
            AllColumnNames = this.BaseAllColumnNames;
            SelectedColumnNames = this.BaseSelectedColumnNames;
            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenZhangOutDetail = true;
            this.IsShowMenu = true;
            queryParameter = null;
            页号 = 1;
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                queryParameter = (InitParameter)navigationData;
                // The refresh is started without awaiting it, so initialization returns before the
                // first page arrives.
                RefreshPiaoAsync(true);
            }
            // 订阅 列选择 确定 发送
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The message reaches every subscriber, so only dialogs opened for this view model
                // type are handled.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                this.BaseAllColumnNames = AllColumnNames;
                this.BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                // 记录用户选择的列
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // False reloads from page 1 with the new columns.
                RefreshPiao_Command.Execute(false);

            });
        }

        private async Task RefreshPiaoAsync(bool is追加)
        {
            if (queryParameter == null)
            {
                return;
            }
            if (!is追加)
            {
                zhangOutQuery_PiaoOuts = null;
                页号 = 1;
            }
            // A short first page means there is no more data. With 页长 20 and 12 rows loaded, page
            // 2 is never requested.
            if (页号 == 2)
            {
                if (zhangOutQuery_PiaoOuts != null && zhangOutQuery_PiaoOuts.Count < global_Set.Instance.页长)
                {
                    return;
                }
            }
            var data = Biz_所有业务.libOut_查询.Query_销售商品(queryParameter.开始日期, queryParameter.结束日期, queryParameter.商品ID, queryParameter.仓库ID, 页号, global_Set.Instance.页长, queryParameter.票状态, queryParameter.销售方式);

            // On error, the list is left as it was, which is null after a reset.
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                this.Toast(data.ErrorMessage);
                return;
            }
            if (zhangOutQuery_PiaoOuts == null)
            {
                zhangOutQuery_PiaoOuts = new ObservableCollection<ZhangOutQueryHuiZong_MingXi>();
            }

            // 页号 only advances when rows come back, so an empty result keeps the same page number
            // for the next call.
            if (data.Result_Data != null && data.Result_Data.Count != 0)
            {
                ToolHepler.AddRange(zhangOutQuery_PiaoOuts, data.Result_Data);
                页号++;
            }
        }
        #endregion
        public override bool OnEvent_关闭页()
        {
            // 退订
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// The query filter. InitializeAsync accepts it only when the navigation data is exactly
        /// this type.
        /// </summary>
        public class InitParameter
        {
            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public PiaoOut_ZhuangTai 票状态;
            public PiaoOut_XiaoShouFangShi 销售方式;
        }
    }
}

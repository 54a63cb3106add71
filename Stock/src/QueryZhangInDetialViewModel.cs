/*
 * Shows a paged list of Query_ZhangIn_HuiZong_MingXi rows for a QueryParameter that arrives as
 * navigation data. InitializeAsync adds the column-picker menu button, seeds and reads the chosen
 * columns stored in Frame.Base_GlobalSet under this type's full name, and starts the first page
 * load. RefreshPiaoAsync either resets to page 1 with an empty collection or appends the next
 * page, and moves 页号 forward only when rows come back. A MessagingCenter subscription takes the
 * picker's result, saves it and reloads from page 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Frame;
using Business;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryZhangInDetialViewModel : ListViewModelBase
    {
        private ObservableCollection<Query_ZhangIn_HuiZong_MingXi> _zhangInQuery_PiaoIns;
        private int _页号;
        private QueryParameter _queryParameter;
        /// <summary>
        /// Each read builds a new Command whose bool goes to RefreshPiaoAsync: false reloads from
        /// page 1, true appends the next page.
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async (info) =>
                {
                    await RefreshPiaoAsync(info);
                });
            }
        }
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // The saved selection is read again before the dialog opens, so the dialog
                    // starts from the stored choice, or from every column if nothing is stored.
                    SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

                    await Service_界面跳转.ShowdgvDialog(TitleView, new Frame.SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }
        /// <summary>
        /// Static, so all instances of this view model share the same column lists.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        public ObservableCollection<Query_ZhangIn_HuiZong_MingXi> zhangInQuery_PiaoIns {
            get { return _zhangInQuery_PiaoIns; }
            set
            {
                _zhangInQuery_PiaoIns = value;
                OnPropertyChanged("zhangInQuery_PiaoIns");
            }
        }

        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        public QueryParameter queryParameter
        {
            get { return _queryParameter; }
            set
            {
                _queryParameter = value;
                OnPropertyChanged("queryParameter");
            }
        }
        /// <summary>
        /// Filter values passed unchanged to the query call; the page number is supplied separately
        /// from 页号.
        /// </summary>
        public class QueryParameter
        {
            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public Enum_PiaoInState 票状态;
            public Enum_PiaoIn入库方式 入库方式;
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Frame.Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
            AllColumnNames = "日期,进价,票号,仓库名称,金额,单位,数量,备注";
            // While the NoFirstOpenZhangInDetail flag is false, the stored selection is
            // overwritten with every column except 备注; the flag is set further down, so later
            // opens keep the user's choice.
            if(!Frame.global_Set.Instance.NoFirstOpenZhangInDetail)
            {
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "日期,进价,票号,仓库名称,金额,单位,数量");
            }
            SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

            // The lists are copied into the base properties before base.InitializeAsync and copied
            // back afterwards, so the static properties end up holding the base values as they
            // stand after base initialization.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;

            base.InitializeAsync(navigationData);

            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            SetListViewRowHeight();
            Frame.global_Set.Instance.NoFirstOpenZhangInDetail = true;

            IsShowMenu = true;

            // The type must match exactly. With null or any other type, nothing loads, and later
            // refreshes return early because queryParameter stays null.
            if (navigationData != null && navigationData.GetType() == typeof(QueryParameter))
            {
                queryParameter = (QueryParameter)navigationData;

                // Started without awaiting, so initialization finishes before the first page
                // arrives.
                _ = RefreshPiaoAsync(false);

            }

            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Pickers opened by other view models also publish this message; only the one
                // created for this type is handled.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;

                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);

                // The new column choice forces a reload from page 1.
                RefreshPiao_Command.Execute(false);
            });
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "", new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
            {
                OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);

            }));

        }

        private async Task RefreshPiaoAsync(bool is追加数据)
        {
            if (queryParameter == null)
            {
                return;
            }

            if (!is追加数据)
            {
                页号 = 1;
                zhangInQuery_PiaoIns = new ObservableCollection<Query_ZhangIn_HuiZong_MingXi>();
            }

            // Page number captured before the call, so the request uses the value in effect when
            // the load began.
            int 页号_load = 页号;
            BizResult<IList<Query_ZhangIn_HuiZong_MingXi>> execResult = Biz_所有业务.libIn_查询.Query_采购明细_汇总_明细(queryParameter.开始日期, queryParameter.结束日期, queryParameter.商品ID, queryParameter.仓库ID, queryParameter.票状态, queryParameter.入库方式, 页号_load);


            // On error, 页号 is left unchanged, so a later append asks for the same page again.
            if (!string.IsNullOrEmpty(execResult.ErrorMessage))
            {
                Toast(execResult.ErrorMessage);
                return;
            }

            if (zhangInQuery_PiaoIns == null)
            {
                zhangInQuery_PiaoIns = new ObservableCollection<Query_ZhangIn_HuiZong_MingXi>();
            }

            // After a reset 页号 is 1. If page 1 returns rows, 页号 becomes 2 and the next append
            // requests page 2. An empty page leaves 页号 as it was.
            if (execResult.Result_Data != null && execResult.Result_Data.Count != 0)
            {
                zhangInQuery_PiaoIns.AddRange(execResult.Result_Data);
                页号 += 1;
            }
        }


    }
}

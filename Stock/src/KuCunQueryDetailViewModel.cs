/*
 * Backs a stock detail page that lists stock rows for one product, lets the user pick visible
 * columns, and shows serial numbers for a row. InitializeAsync builds the column lists, dropping
 * the cost and amount columns when the operator lacks the right to see them. It then stores the
 * QueryParameter it was given, loads the rows and subscribes to column-selection messages, which
 * OnEvent_关闭页 unsubscribes. Column choices are saved in Base_GlobalSet under this type's full name
 * and held in static properties.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class KuCunQueryDetailViewModel : ListViewModelBase
    {
        private ObservableCollection<NowLib_Query> _nowLibDetails;
        public ObservableCollection<NowLib_Query> NowLibDetails
        {
            get { return _nowLibDetails; }
            set { _nowLibDetails = value; OnPropertyChanged("NowLibDetails"); }
        }

        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }

        public class QueryParameter
        {
            public int 商品ID;
            public int 仓库ID;
            public int 门店ID;
            public decimal 进价;
        }

        private QueryParameter _queryParameter;
        public QueryParameter queryParameter
        {
            get { return _queryParameter; }
            set { _queryParameter = value; OnPropertyChanged("queryParameter"); }
        }

        /// <summary>
        /// Each read builds a new Command. An argument of true appends to the current rows; false
        /// first resets 页号 to 1 and replaces the collection with an empty one. The query is made
        /// with the chain-mode library ID and the product ID.
        /// </summary>
        public ICommand RefreshNowLibDetail_Command
        {
            get
            {
                return new Command<bool>(async (is_追加数据) =>
                {
                    // The parameter is null when InitializeAsync received something other than a
                    // QueryParameter, so nothing loads.
                    if (queryParameter == null)
                    {
                        return;
                    }

                    if (is_追加数据 == false)
                    {
                        页号 = 1;
                        NowLibDetails = new ObservableCollection<NowLib_Query>();
                    }

                    BizResult<IList<NowLib_Query>> result = Biz_所有业务.nowLib_查询.Choose_库存_有库存数量(global_Set.Instance.ChainModeLibID, queryParameter.商品ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage); return;
                    }
                    // 页号 advances only when rows came back, so an empty result leaves it
                    // unchanged.
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange<NowLib_Query>(NowLibDetails, result.Result_Data); 页号++;
                    }
                });
            }
        }

        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Rereads the saved selection so the dialog starts from the latest stored
                    // choice; when nothing is stored, it falls back to every column.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);//加载之前选择的列名

                    await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
                });
            }
        }


        /// <summary>
        /// Static, so all instances of this view model share the same column strings.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(GetType(),"", new ActionSheetOption("自定义列", () => { OpenDialog_SetDgv_Command.Execute(SelectedColumnNames); }));
        }
        public override bool OnEvent_关闭页()
        {
            // The subscription made in InitializeAsync keeps this instance as a receiver, so
            // removing it stops closed pages from reacting to column changes.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");//关闭和自定义列页面时,取消订阅
            return base.OnEvent_关闭页();
        }


        public override void InitializeAsync(object obj)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));

            AllColumnNames = $"数量,批号,供应商,进价,金额,序列号";
            // On the first open, the stored default selection leaves out 序列号.
            if (global_Set.Instance.NoFirstOpenQueryNowLibDetail == false)//设置默认的选中的列项
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), $"数量,批号,供应商,进价,金额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);//加载之前选择的列名


            BaseAllColumnNames = AllColumnNames;            // 基类调用
            BaseSelectedColumnNames = SelectedColumnNames;  //直接跳过主显示界面中.customDgv.cs列自定义的 重新设置行高
            // Replace removes only the text and keeps the commas. For example, "数量,批号,供应商,进价,金额"
            // becomes "数量,批号,供应商,,金额" and then "数量,批号,供应商,,".
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() == false)
            {
                BaseAllColumnNames = BaseAllColumnNames.Replace("进价", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("进价", "");
                BaseAllColumnNames = BaseAllColumnNames.Replace("金额", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("金额", "");
            }
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;


            SetListViewRowHeight();


            // This flag is set after the defaults are written, so later opens keep the user's
            // saved choice.
            global_Set.Instance.NoFirstOpenQueryNowLibDetail = true;

            IsShowMenu  = true; 
            NowLibDetails = new ObservableCollection<NowLib_Query>();
            queryParameter = obj as QueryParameter;
            // Passing true appends to the empty collection just created without resetting 页号,
            // which starts at 0 on a new instance and becomes 1 once rows arrive.
            RefreshNowLibDetail_Command.Execute(true);


            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Any page can send this message, so the handler only acts when the sender's
                // window type matches this type.
                if (sender.parentWindowType != GetType()) { return; }//只处理同一个窗口下发来的消息

                SelectedColumnNames = arg;   //更新选中列名

                BaseAllColumnNames = AllColumnNames;            //基类调用
                BaseSelectedColumnNames = SelectedColumnNames;  //直接跳过主显示界面中.customDgv.cs列自定义的 重新设置行高
                SetListViewRowHeight();

                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg); //保存选中的结果

                // Passing false clears the rows and page number, then reloads from the start.
                RefreshNowLibDetail_Command.Execute(false);//刷新显示
            });

        }
        public ICommand SeeXlh_Command
        {
            get
            {
                return new Command<NowLib_Query>(async (GoodsNowLib) =>
                {
                    // Looks up serial numbers by the tapped row's product, warehouse and cost,
                    // then opens them in a SerialDetailViewModel dialog.
                    BizResult<List<string>> result = Biz_所有业务.libOut_查询.Get_Serial(GoodsNowLib.商品ID, GoodsNowLib.仓库ID, GoodsNowLib.进价);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage); return;
                    }
                    Service_界面跳转.ShowDialog(TitleView, typeof(SerialDetailViewModel), result.Result_Data, "", false);
                });
            }
        }
    }
}

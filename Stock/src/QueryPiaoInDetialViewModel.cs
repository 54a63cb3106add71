/*
 * Lists the detail lines of one stock-in ticket, whose ID arrives as navigation data, with columns
 * the user can choose. InitializeAsync seeds and loads the column choice, loads the lines and
 * subscribes to column-dialog results. Each result is saved under the full type name and triggers
 * a reload that clears the list first. RefreshPiaoAsync either appends to the list or clears it
 * before loading.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 查询入库票明细
    /// </summary>
    public class QueryPiaoInDetialViewModel : ListViewModelBase
    {
        /// <summary>
        /// Static, so every instance shares these comma-separated column lists.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        ObservableCollection<Query_ZhangIn> _Query_ZhangIns;


        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand RefreshPiao_Command => new Command<bool>(async (info) => await RefreshPiaoAsync(info));
        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async (info) =>
        {
            // Reads the saved selection, keyed by the full type name, and falls back to every
            // column when nothing is stored.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            await Service_界面跳转.ShowdgvDialog(TitleView, new Frame.SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });


        public ObservableCollection<Query_ZhangIn> Query_ZhangIns
        {
            get => _Query_ZhangIns;
            set
            {
                _Query_ZhangIns = value;
                OnPropertyChanged("Query_ZhangIns");
            }
        }

        private int _页号;
        public int 页号
        {
            get => _页号;
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");

            }
        }
        private int _入库票ID;
        public int 入库票ID
        {
            get => _入库票ID;
            set
            {
                _入库票ID = value;
                OnPropertyChanged("入库票ID");

            }
        }
        public override void InitializeAsync(object navigationData)
        {

            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
            AllColumnNames = "品牌,单位,数量,备注,条码,进价,金额,序列号,批号,商品备注";
            // On the first open, the four-column default is stored before it is read back, so a
            // fresh start shows 单位, 数量, 进价 and 金额. Later opens keep whatever selection the user
            // saved.
            if (!global_Set.Instance.NoFirstOpenPiaoInDetail)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,数量,进价,金额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The columns go to the base class before its initialization and are copied back after
            // it, so the values the base leaves become the active set.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenPiaoInDetail = true;
            Query_ZhangIns = new ObservableCollection<Query_ZhangIn>();
            IsShowMenu = true;
            页号 = 1;
            // Only an int parameter sets the ticket ID; anything else leaves it unchanged.
            if (navigationData != null && navigationData.GetType() == typeof(int))
            {
                入库票ID = (int)navigationData;
            }
            // Not awaited; it passes true because the list was just created empty.
            RefreshPiaoAsync(true);
            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Ignores results from column dialogs opened by other view-model types.
                if (sender.parentWindowType != GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                // Passing false clears the list and resets the page before reloading.
                RefreshPiao_Command.Execute(false);
            });
        }
        /// <summary>
        /// 事件处理：请求弹出菜单列表
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(GetType(), "",
                new ActionSheetOption("自定义列", () =>
                {
                    OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                }));
        }
        /// <summary>
        /// 刷新入库票明细列表
        /// </summary>
        /// <param name="is追加数据"></param>
        private async Task RefreshPiaoAsync(bool is追加数据)
        {
            // False means a full reload: page back to 1 and an empty list.
            if (!is追加数据)
            {
                页号 = 1;
                Query_ZhangIns = new ObservableCollection<Query_ZhangIn>();
            }
            // The query takes only the ticket ID, so the page number does not affect which rows
            // come back.
            var list = Biz_所有业务.libIn_查询.Query_一张采购票(入库票ID);
            if (!String.IsNullOrEmpty(list.ErrorMessage))
            {
                Toast(list.ErrorMessage);
                return;
            }
            if (Query_ZhangIns == null)
            {
                Query_ZhangIns = new ObservableCollection<Query_ZhangIn>();
            }
            // The page advances only when rows were added, for example from 1 to 2.
            if (list.Result_Data.zhang != null && list.Result_Data.zhang.Count != 0)
            {
                ToolHepler.AddRange(Query_ZhangIns, list.Result_Data.zhang);
                页号 += 1;
            }
        }
    }
}

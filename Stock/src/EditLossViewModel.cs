/*
 * Edits one loss or overflow sheet: a header (Piao) plus detail rows (ZhangIns), either opened
 * from a server wrapper or built blank. Rows come from the goods picker and are changed or removed
 * by the row editors. Each of these answers through MessagingCenter, and each answer recomputes
 * dec总金额. Saving writes the header and rows together, can also audit, then broadcasts list
 * refreshes and closes. Subscriptions are made at the end of InitializeAsync and dropped on close.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 报损单（报溢单）编辑：新建时传 null（报损）或 Enum_PiaoIn入库方式.报溢，打开已有单据时传 Query_LossOverflow_ByID
    /// </summary>
    public class EditLossViewModel : ViewModelBase
    {
        private Query_LossOverflow_Piao _Piao;
        public Query_LossOverflow_Piao Piao { get { return _Piao; } set { _Piao = value; OnPropertyChanged("Piao"); } }

        private ObservableCollection<Query_ZhangIn> _ZhangIns;
        public ObservableCollection<Query_ZhangIn> ZhangIns { get { return _ZhangIns; } set { _ZhangIns = value; OnPropertyChanged("ZhangIns"); } }

        private ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs { get { return _Libs; } set { _Libs = value; OnPropertyChanged("Libs"); } }

        private Lib _Lib_Now;
        public Lib Lib_Now { get { return _Lib_Now; } set { _Lib_Now = value; OnPropertyChanged("Lib_Now"); } }

        private decimal _dec总金额;
        public decimal dec总金额 { get { return _dec总金额; } set { _dec总金额 = value; OnPropertyChanged("dec总金额"); } }

        private bool _IsEdit;
        /// <summary>
        /// 新建的单据可编辑，已审核的只能查看
        /// </summary>
        public bool IsEdit { get { return _IsEdit; } set { _IsEdit = value; OnPropertyChanged("IsEdit"); } }

        /// <summary>
        /// Any 入库方式 text other than the 报溢 name counts as a loss sheet.
        /// </summary>
        bool is报溢 { get { return Piao.入库方式 == Enum_PiaoIn入库方式.报溢.ToString(); } }

        public override void InitializeAsync(object obj)
        {
            // A null cached list gives an empty Libs. Lib_Now is then null, and adding or saving
            // stops with a prompt.
            Libs = new ObservableCollection<Lib>(Biz_缓存资料.libList ?? new Lib[0]);
            var byID = obj as Query_LossOverflow_ByID;
            if (byID != null && byID.piao != null)
            {
                Piao = byID.piao;
                ZhangIns = new ObservableCollection<Query_ZhangIn>(byID.zhang ?? new Query_ZhangIn[0]);
            }
            else
            {
                Piao = new Query_LossOverflow_Piao();
                // The argument picks the kind: an Enum_PiaoIn入库方式 value is used as given; null or
                // any other object gives 报损.
                Piao.入库方式 = (obj is Enum_PiaoIn入库方式 ? (Enum_PiaoIn入库方式)obj : Enum_PiaoIn入库方式.报损).ToString();
                Piao.票状态 = Enum_PiaoInState.新建.ToString();
                Piao.仓库ID = global_Set.Instance.ChainModeLibID;
                ZhangIns = new ObservableCollection<Query_ZhangIn>();
            }
            // A warehouse ID not found in Libs, such as the chain-mode ID on a new sheet, falls
            // back to the first warehouse. An empty Libs gives null.
            Lib_Now = Libs.FirstOrDefault(l => l.仓库ID == Piao.仓库ID) ?? Libs.FirstOrDefault();
            // Only 新建 sheets are editable; row taps are ignored otherwise.
            IsEdit = Piao.票状态 == Enum_PiaoInState.新建.ToString();
            // Delete also needs a saved sheet, since a sheet that was never saved has 入库票ID 0.
            if (IsEdit && Piao.入库票ID != 0)
                MenubtnLists.Add(new Menubtn("whitedelete.png", true, Delete_Command));
            合计信息();
            do_注册消息();
        }

        public ICommand AddGoods_Command => new Command(async () =>
        {
            if (Lib_Now == null)
            {
                Toast("请选择仓库");
                return;
            }
            var parameter = new LossOverFlowSelectGoodsViewModel.LossOverFlowparameter();
            parameter.仓库ID = Lib_Now.仓库ID;
            // Overflow sheets ask the picker for 选择无库存商品 and loss sheets for 选择有库存商品. The picker's
            // rows come back as "SaveZhangLossAndSplillover".
            parameter.选择商品类型 = is报溢 ? Choose_GoodsState.选择无库存商品 : Choose_GoodsState.选择有库存商品;
            await Service_界面跳转.ShowWindows(typeof(LossOverFlowSelectGoodsViewModel), parameter, false, "选择商品");
        });

        public ICommand EditGoods_Command => new Command<Query_ZhangIn>((zhangIn) =>
        {
            if (zhangIn == null || !IsEdit)
                return;
            // The row itself, not a copy, goes to the editor. The delete handlers' Remove(arg)
            // relies on that same object coming back.
            Service_界面跳转.ShowDialog(TitleView, is报溢 ? typeof(EditZhangSpilloverViewModel) : typeof(EditZhangLossViewModel), zhangIn, "");
        });

        public ICommand Save_Command => new Command(() => 保存(false));

        public ICommand ShenHe_Command => new Command(() => 保存(true));

        public ICommand Delete_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除这张单据吗?", "提示", "确认", "取消"))
                return;
            var result = Biz_所有业务.nowLib_报损报溢.Delete_报损报溢单(Piao.入库票ID);
            if (result.ErrorMessage != "")
            {
                Toast(result.ErrorMessage);
                return;
            }
            Toast("删除成功");
            // Only the new-sheet list is refreshed, since only 新建 sheets show the delete button.
            MessagingCenter.Send<EditLossViewModel>(this, "RefreshLossNew");
            await Service_界面跳转.CloseWindows();
        });

        /// <summary>
        /// 先保存单据；审核时再审核，成功后刷新列表并关闭
        /// </summary>
        async void 保存(bool is审核)
        {
            if (Lib_Now == null)
            {
                Toast("请选择仓库");
                return;
            }
            // The header and every row take the chosen warehouse just before saving, so changing
            // the picker after adding rows moves all of them.
            Piao.仓库ID = Lib_Now.仓库ID;
            Piao.金额 = dec总金额;
            if (Piao.日期 == DateTime.MinValue)
                Piao.日期 = DateTime.Now;
            foreach (var zhangIn in ZhangIns)
                zhangIn.仓库ID = Lib_Now.仓库ID;
            var result = Biz_所有业务.nowLib_报损报溢.Save_报损报溢单(Piao, ZhangIns);
            if (result.ErrorMessage != "")
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The returned ID is kept on Piao so the audit and the busy-state clear on close use
            // the saved sheet.
            Piao.入库票ID = result.Result_Data;
            if (is审核)
            {
                // If the audit fails, the save above has already happened; the error is shown and
                // the window stays open.
                var r = Biz_所有业务.nowLib_报损报溢.ShenHe_报损报溢单(Piao.入库票ID);
                if (r.ErrorMessage != "")
                {
                    Toast(r.ErrorMessage);
                    return;
                }
                Toast("审核成功");
                // An audited sheet leaves the new list and joins the old one, so both lists are
                // told to refresh.
                MessagingCenter.Send<EditLossViewModel>(this, "RefreshLossOld");
            }
            else
            {
                Toast("保存成功");
            }
            MessagingCenter.Send<EditLossViewModel>(this, "RefreshLossNew");
            await Service_界面跳转.CloseWindows();
        }

        void 合计信息()
        {
            // e.g. rows of 12.5 and 7.5 give 20; an empty list gives 0.
            dec总金额 = ZhangIns.Sum(z => z.金额);
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            // Skipped for a sheet that was never saved (ID 0).
            if (Piao.入库票ID != 0)
                Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.报损单, global_Set.Instance.benJiHao, Piao.入库票ID);
            return base.OnEvent_关闭页();
        }

        void do_注销消息()
        {
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover");
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangLoss");
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "DeleteZhangLoss");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover");
        }

        void do_注册消息()
        {
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover", (sender, arg) =>
            {
                // Picked rows are appended, not merged, so picking the same goods twice gives two
                // rows.
                foreach (var zhangIn in arg)
                    ZhangIns.Add(zhangIn);
                合计信息();
            });
            // Row edits change the row object in place, so only the total needs recomputing.
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangLoss", (sender, arg) => 合计信息());
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover", (sender, arg) => 合计信息());
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "DeleteZhangLoss", (sender, arg) =>
            {
                ZhangIns.Remove(arg);
                合计信息();
            });
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover", (sender, arg) =>
            {
                ZhangIns.Remove(arg);
                合计信息();
            });
        }
    }
}

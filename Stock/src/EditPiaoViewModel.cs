/*
 * Edits one purchase receipt (or, in the subclass, a purchase return). The sheet is a header in
 * inPiaoInfo plus detail rows in InZhangInfos, with supplier, buyer, warehouse and date chosen on
 * screen. Only a draft can be changed. The picker and row editors send rows back through
 * MessagingCenter, where they are merged by Guid and re-totalled. Save copies the screen choices
 * into the header and writes header and rows. Audit saves, audits and redisplays the stored sheet.
 * Closing a draft saves it, or deletes an emptied saved draft, then drops the subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using static Business.Biz_所有业务;

namespace Stock
{
    /// <summary>
    /// 采购入库票（EditPiaoView）；采购退货票见 EditPiaoInTuiHuoViewModel
    /// </summary>
    public class EditPiaoViewModel : ViewModelBase
    {
        /// <summary>
        /// Overridden by the return subclass. It decides the picker mode, the row editor type and
        /// the 入库方式 text that is saved.
        /// </summary>
        protected virtual Choose_GoodsState 票类型 { get { return Choose_GoodsState.采购入库; } }

        SupplierQuery _Supplier;
        public SupplierQuery Supplier { get { return _Supplier; } set { _Supplier = value; OnPropertyChanged("Supplier"); } }
        ObservableCollection<Employee> _Employes;
        public ObservableCollection<Employee> Employes { get { return _Employes; } set { _Employes = value; OnPropertyChanged("Employes"); } }
        Employee _EmployeNow;
        public Employee EmployeNow { get { return _EmployeNow; } set { _EmployeNow = value; OnPropertyChanged("EmployeNow"); } }
        ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs { get { return _Libs; } set { _Libs = value; OnPropertyChanged("Libs"); } }
        Lib _Lib;
        public Lib Lib { get { return _Lib; } set { _Lib = value; OnPropertyChanged("Lib"); } }
        DateTime _PiaoDate;
        public DateTime PiaoDate { get { return _PiaoDate; } set { _PiaoDate = value; OnPropertyChanged("PiaoDate"); } }
        string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged("单据号"); } }
        bool _Is草稿票;
        public bool Is草稿票 { get { return _Is草稿票; } set { _Is草稿票 = value; OnPropertyChanged("Is草稿票"); } }
        bool _IsEnabled日期;
        public bool IsEnabled日期 { get { return _IsEnabled日期; } set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); } }
        bool _IsEnabled仓库;
        public bool IsEnabled仓库 { get { return _IsEnabled仓库; } set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); } }
        ObservableCollection<Query_ZhangIn> _InZhangInfos;
        public ObservableCollection<Query_ZhangIn> InZhangInfos { get { return _InZhangInfos; } set { _InZhangInfos = value; OnPropertyChanged("InZhangInfos"); } }
        Query_PiaoIn _inPiaoInfo;
        public Query_PiaoIn inPiaoInfo { get { return _inPiaoInfo; } set { _inPiaoInfo = value; OnPropertyChanged("inPiaoInfo"); } }
        int _品种数;
        public int 品种数 { get { return _品种数; } set { _品种数 = value; OnPropertyChanged("品种数"); } }
        decimal _入库金额;
        public decimal 入库金额 { get { return _入库金额; } set { _入库金额 = value; OnPropertyChanged("入库金额"); } }
        decimal _总数量;
        public decimal 总数量 { get { return _总数量; } set { _总数量 = value; OnPropertyChanged("总数量"); } }

        public ICommand ChooseSupplier_Command => new Command(() =>
        {
            if (!Is草稿票)
                return;
            // The dialog's result arrives through Event_CloseWindow, and only a SupplierChoose
            // result changes the supplier. A null dialog leaves nothing wired.
            var dialog = Service_界面跳转.ShowDialog(TitleView, typeof(SelectSupplierViewModel), null, "选择供应商");
            if (dialog != null)
                dialog.Event_CloseWindow += (obj) => { if (obj is SupplierChoose s) Supplier = doc_供应商.ConvertToSupplierQuery(s); };
        });

        public ICommand AddGoods_Command => new Command(async () =>
        {
            if (!Is草稿票)
                return;
            // Supplier and warehouse must be set first because the picker is given both, along
            // with the sheet type.
            if (Supplier == null)
            {
                Toast("请先选择供应商");
                return;
            }
            if (Lib == null)
            {
                Toast("请选择仓库");
                return;
            }
            var parameter = new SelectGoodsViewModel.InLibInitparameter { 仓库ID = Lib.仓库ID, 供应商 = Supplier, 选择商品类型 = 票类型 };
            await Service_界面跳转.ShowWindows(typeof(SelectGoodsViewModel), parameter, false, "选择商品");
        });

        public ICommand EditGoods_Command => new Command<object>((obj) =>
        {
            if (!Is草稿票 || !(obj is Query_ZhangIn zhangIn))
                return;
            Type editor = 票类型 == Choose_GoodsState.采购退货 ? typeof(EditZhangInTuiHuoViewModel) : typeof(EditZhangInViewModel);
            // The editor gets a clone, so cancelling leaves the listed row untouched. A saved copy
            // is matched back to its row by Guid in 更新明细.
            Service_界面跳转.ShowDialog(TitleView, editor, (Query_ZhangIn)zhangIn.Clone(), "", true);
        });

        /// <summary>
        /// 参数为明细的 Guid
        /// </summary>
        public ICommand DeleteGoods_Command => new Command<object>((guid) =>
        {
            if (!Is草稿票)
                return;
            // The argument is compared as a string. An unknown Guid removes nothing but still
            // re-totals.
            var q = InZhangInfos.FirstOrDefault(z => z.Guid == guid as string);
            if (q != null)
                InZhangInfos.Remove(q);
            refresh_合计();
        });

        public ICommand AuditPiao_Command => new Command(async () =>
        {
            if (!Is草稿票)
                return;
            // Rights are checked before the confirmation, so users without audit rights are never
            // asked.
            if (!sys_操作员.isHaveRight_业务_单据审核权())
            {
                Toast("没有单据审核权，不能审核");
                return;
            }
            if (!await ShowConfirmAsync("确定审核吗?", "提示", "确定", "取消"))
                return;
            // 审核后整张票挂在供应商的应付上，由应付管理付款
            BizResult<int> save = Save(true);
            if (save.ErrorMessage != "")
            {
                Toast(save.ErrorMessage);
                return;
            }
            // Audits the ID just saved, under this machine's number. If this fails the sheet is
            // already saved, and the screen stays a draft.
            BizResult<bool> shenHe = libIn_编辑.ShenHe_票(save.Result_Data, global_Set.Instance.benJiHao);
            if (shenHe.ErrorMessage != "")
            {
                Toast(shenHe.ErrorMessage);
                return;
            }
            Toast("审核成功");
            // Reloads the stored sheet; show_票帐 turns off editing when the state is no longer 草稿.
            // A failed reload leaves the draft view as it is.
            BizResult<PiaoInZhangInSupplierQuery> piao = libIn_查询.Query_一张采购票(save.Result_Data);
            if (piao.ErrorMessage == "")
                show_票帐(piao.Result_Data);
            MessagingCenter.Send(this, "RefreshPiaoIn");
        });

        public override void InitializeAsync(object navigationData)
        {
            // Date editing follows the operator's right. Warehouse choice starts open and is
            // narrowed below and in refresh_合计.
            IsEnabled日期 = sys_操作员.isHaveRight_业务_日期修改权();
            IsEnabled仓库 = true;
            InZhangInfos = new ObservableCollection<Query_ZhangIn>();
            inPiaoInfo = new Query_PiaoIn();
            PiaoDate = DateTime.Now.Date;
            BizResult<IList<Employee>> emp = doc_员工.Query_员工(EmployeeType.采购员);
            if (!string.IsNullOrEmpty(emp.ErrorMessage))
                Toast(emp.ErrorMessage);
            // A failed buyer query still gives an empty list. EmployeNow then becomes null and is
            // saved as an empty buyer name.
            Employes = new ObservableCollection<Employee>(emp.Result_Data ?? new List<Employee>());
            EmployeNow = Employes.FirstOrDefault();
            Libs = new ObservableCollection<Lib>(doc_仓库.Query_非停用(Biz_缓存资料.libList));
            Lib = Libs.FirstOrDefault();
            // In chain mode the warehouse is fixed to the configured one and the picker is locked.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                Lib = doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }
            // An opened sheet is shown as stored; anything else starts a new draft with no saved
            // ID.
            if (navigationData is PiaoInZhangInSupplierQuery piao)
                show_票帐(piao);
            else
                Is草稿票 = true;
            do_注册消息();
        }

        /// <summary>
        /// 草稿票关闭时保存；没有明细的已存草稿删除
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Returning false keeps the page open when the draft cannot be saved, e.g. when no
            // supplier is chosen.
            if (Is草稿票)
            {
                if (InZhangInfos.Count > 0)
                {
                    BizResult<int> save = Save(false);
                    if (save.ErrorMessage != "")
                    {
                        Toast(save.ErrorMessage);
                        return false;
                    }
                }
                else if (inPiaoInfo.入库票ID != 0)
                    libIn_编辑.Delete_票(inPiaoInfo.入库票ID);
                MessagingCenter.Send(this, "RefreshPiaoIn");
            }
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        void show_票帐(PiaoInZhangInSupplierQuery piao)
        {
            inPiaoInfo = piao.piao;
            Supplier = piao.supplier;
            // Buyer and warehouse are matched by name and by ID; when there is no match, the
            // current default is kept.
            EmployeNow = Employes.FirstOrDefault(e => e.姓名 == inPiaoInfo.采购员) ?? EmployeNow;
            Lib = doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID) ?? Lib;
            PiaoDate = inPiaoInfo.日期;
            单据号 = inPiaoInfo.单据号;
            // Only the state text 草稿 keeps the sheet editable; any other state also locks the date
            // and warehouse.
            Is草稿票 = inPiaoInfo.票状态 == "草稿";
            if (!Is草稿票)
                IsEnabled日期 = IsEnabled仓库 = false;
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(piao.zhang ?? new List<Query_ZhangIn>());
            refresh_合计();
        }

        BizResult<int> Save(bool is审核)
        {
            // Problems come back as a BizResult rather than a throw, so callers show them the same
            // way as server errors.
            if (Supplier == null)
                return new BizResult<int>("请选择供应商");
            if (Lib == null)
                return new BizResult<int>("请选择仓库");
            if (InZhangInfos.Count == 0)
                return new BizResult<int>("请添加商品");
            inPiaoInfo.供应商ID = Supplier.供应商ID;
            inPiaoInfo.名称 = Supplier.名称;
            inPiaoInfo.地址 = Supplier.地址;
            inPiaoInfo.仓库ID = Lib.仓库ID;
            inPiaoInfo.仓库名称 = Lib.仓库名称;
            inPiaoInfo.入库方式 = 票类型.ToString();
            inPiaoInfo.日期 = PiaoDate;
            inPiaoInfo.单据号 = 单据号;
            inPiaoInfo.采购员 = EmployeNow == null ? "" : EmployeNow.姓名;
            inPiaoInfo.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            inPiaoInfo.品种数 = 品种数;
            inPiaoInfo.入库金额 = 入库金额;
            // The owed amount is the full amount only when auditing: 入库金额 350 gives 欠款额 350 on
            // audit and 0 on a plain save.
            inPiaoInfo.欠款额 = is审核 ? 入库金额 : 0;
            // Every row takes the header's warehouse.
            foreach (Query_ZhangIn z in InZhangInfos)
                z.仓库ID = Lib.仓库ID;
            BizResult<int> result = libIn_编辑.Save_票(inPiaoInfo, InZhangInfos, global_Set.Instance.benJiHao);
            // Keeps the saved ID on the header, which closing uses to delete a draft whose rows
            // were all removed.
            if (result.ErrorMessage == "")
                inPiaoInfo.入库票ID = result.Result_Data;
            return result;
        }

        void refresh_合计()
        {
            // e.g. two rows with 数量 2 and 3 and 金额 20 and 15 give 品种数 2, 总数量 5 and 入库金额 35.
            品种数 = InZhangInfos.Count;
            入库金额 = InZhangInfos.Sum(z => z.金额);
            总数量 = InZhangInfos.Sum(z => z.数量);
            // The warehouse can be changed only on a draft that has no rows, and only outside
            // chain mode.
            IsEnabled仓库 = Is草稿票 && InZhangInfos.Count == 0 && global_Set.Instance.ChainModeLibID == 0;
        }

        /// <summary>
        /// 换上编辑过的明细（按 Guid），没有的就加上
        /// </summary>
        void 更新明细(Query_ZhangIn zhangIn)
        {
            // Replacing by index keeps an edited row at its old position in the list.
            var old = InZhangInfos.FirstOrDefault(z => z.Guid == zhangIn.Guid);
            if (old == null)
                InZhangInfos.Add(zhangIn);
            else
                InZhangInfos[InZhangInfos.IndexOf(old)] = zhangIn;
            refresh_合计();
        }

        void do_注册消息()
        {
            // Picker batches go through 更新明细 one row at a time, so a row already listed under the
            // same Guid is replaced instead of duplicated.
            MessagingCenter.Subscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", (sender, list) =>
            {
                foreach (var z in list)
                    更新明细(z);
            });
            // The same key is used by three sender types. MessagingCenter tells them apart by the
            // sender type parameter, so each needs its own subscribe and unsubscribe.
            MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn", (sender, z) => 更新明细(z));
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn", (sender, z) => 更新明细(z));
            // A row editor's delete reuses the delete command by Guid, so it is ignored on
            // non-drafts as well.
            MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn", (sender, z) => DeleteGoods_Command.Execute(z.Guid));
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn", (sender, z) => DeleteGoods_Command.Execute(z.Guid));
        }

        void do_注销消息()
        {
            // Must match do_注册消息 sender type by sender type and key by key.
            MessagingCenter.Unsubscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn");
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn");
        }
    }

    /// <summary>
    /// 采购退货票（EditPiaoInTuiHuoView）：数量为负，商品从库存记录中选
    /// </summary>
    public class EditPiaoInTuiHuoViewModel : EditPiaoViewModel
    {
        /// <summary>
        /// Only the sheet type changes. That switches the row editor to EditZhangInTuiHuoViewModel
        /// and the saved 入库方式 to 采购退货.
        /// </summary>
        protected override Choose_GoodsState 票类型 { get { return Choose_GoodsState.采购退货; } }
    }
}

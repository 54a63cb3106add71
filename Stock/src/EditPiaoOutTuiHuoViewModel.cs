/*
 * Drives the page for entering and editing a sales-return ticket. It loads salespeople, warehouses
 * and a default customer, keeps the ticket's detail lines in OutZhangInfos, and saves, deletes,
 * audits, reverses and prints the ticket through Biz_所有业务. Detail lines arrive from the
 * goods-selection and line-editing pages as MessagingCenter messages. These are subscribed at the
 * end of InitializeAsync and unsubscribed when the page closes or an audit completes. Is草稿票 gates
 * the editing commands and Save; audit first saves the draft, marks it busy and opens the payment
 * page, and that page's AuditPiaoOutTuiHuo message finishes the audit. refresh_合计 recomputes the
 * displayed totals after each change to the lines.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class EditPiaoOutTuiHuoViewModel : ViewModelBase
    {
        #region 命令
        //打开菜单界面
        public ICommand Menu_Command
        {
            // Each command getter in this class builds a new Command on every read. The commands
            // hold no state of their own and read the view model's current fields when they run.
            get
            {
                return new Command((obj) =>
                {
                    // Opens the same action sheet as the menu button added in the constructor. Its
                    // options depend on Is草稿票 and on whether the ticket already has a stored
                    // 销售票ID.
                    this.OnEvent_请求弹出菜单列表();
                });
            }
        }

        //选择顾客
        public ICommand ChooseCustomer_Command
        {
            get
            {
                return new Command((obj) =>
               {
                   if (!this.Is草稿票)
                   {
                       return;
                   }
                   // The customer can be switched only on a draft with no detail lines, because
                   // lines are chosen with the current 顾客ID passed to the goods selector and to
                   // the line editor. Otherwise the customer dialog opens, and its close event
                   // feeds Event_UpdateCustomer, which sets Customer and reselects the
                   // salesperson.
                   if (this.OutZhangInfos != null && this.OutZhangInfos.Count != 0)
                   {
                       this.Toast("有销售明细不允许切换顾客");
                       return;
                   }
                   //使用后台Call_查询界面_只有顾客，查询顾客
                   Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectCustomerViewModel), null, "", false).Event_CloseWindow += Event_UpdateCustomer;
               });
            }
        }
        /// <summary>
        /// 显示审核界面
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(obj =>
                {
                    // Audit has two stages. This command saves the draft, marks it busy for this
                    // machine, reloads it and opens the return-payment page. That page answers
                    // with an AuditPiaoOutTuiHuo message, and the handler registered in do_注册消息
                    // calls ShenHe_票 and closes this page.
                    if (!this.Is草稿票)
                    {
                        return;
                    }
                    if (this.EmployeNow == null)
                    {
                        this.Toast("业务员未填写，无法审核");
                        return;
                    }
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                    {
                        this.Toast("没有单据审核权，不能审核");
                        return;
                    }
                    // The loading dialog is disposed by the using block inside the started Task,
                    // so every early return in the block also hides it.
                    var progress = UserDialogs.Instance.Loading("加载中···");
                    var task = new Task(async () =>
                    {
                        using (progress)
                        {
                            ////先保存
                            BizResult<int> result_Save = this.Save(Enum_SaveType.保存, this.Is_新增票);
                            // Save returns the stored 销售票ID in Result_Data, and either an error
                            // text or a zero ID stops the audit. Is_新增票 is passed through and is
                            // cleared by Save after success, so a later save of the same ticket
                            // goes out with the flag false.
                            if (!string.IsNullOrEmpty(result_Save.ErrorMessage))
                            {
                                this.Toast(result_Save.ErrorMessage);
                                return;
                            }
                            if (result_Save.Result_Data == 0)
                            {
                                this.Toast($"保存草稿票失败");
                                return;
                            }
                            // The ticket is flagged busy under this machine's benJiHao before
                            // payment starts. The audit handler clears the flag only after
                            // ShenHe_票 succeeds.
                            BizResult<bool> result = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, result_Save.Result_Data);
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                this.Toast(result.ErrorMessage);
                                return;
                            }
                            if (result.Result_Data == false)
                            {
                                this.Toast("设置票忙状态失败");
                                return;
                            }

                            // The ticket is reloaded from storage. The payment page then gets the
                            // stored amounts and the customer's current 预收款, and show_票帐 refreshes
                            // this page from the same data.
                            BizResult<PiaoOutZhangOutCustomerQuery> result_piao=Biz_所有业务.libOut_查询.Query_一张销售单(result_Save.Result_Data);
                            if (!string.IsNullOrEmpty(result_piao.ErrorMessage))
                            {
                                this.Toast(result_piao.ErrorMessage);
                                return;
                            }
                            this.show_票帐(result_piao.Result_Data);
                            // The payment parameters cover a single ticket: the total due and the
                            // one ticket entry both use the ticket's 销售金额, and the customer's 预收款
                            // is the available prepayment. For example, a 销售金额 of 120 gives 总应收付金额
                            // 120 and one entry of 120 for this 销售票ID.
                            收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
                            付款实始化.关联单位ID = result_piao.Result_Data.piao.顾客ID;
                            付款实始化.单位名称 = result_piao.Result_Data.customer.顾客名称;
                            付款实始化.预收付金额 = result_piao.Result_Data.customer.预收款;
                            付款实始化.总应收付金额 = result_piao.Result_Data.piao.销售金额;
                            付款实始化.Add票(new 收付款_采购销售票 {收付款金额 = result_piao.Result_Data.piao.销售金额,票ID = result_piao.Result_Data.piao.销售票ID });
                            // The payment page is opened through the main thread because this code
                            // runs inside the started Task.
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await Service_界面跳转.ShowWindows(typeof(PayOutLibTuiHuoViewModel), 付款实始化, false, "销售退货收款");
                            });
                        }
                    });
                    task.Start();
                });
            }
        }
        //删除票
        public ICommand DeletePiaoOut_Command
        {
            get
            {
                return new Command((obj) =>
               {
                   // This command opens the menu rather than deleting anything. Deletion itself
                   // runs through DeletePiao_Command from the menu's 删除草稿 option.
                   this.OnEvent_请求弹出菜单列表();

               });
            }
        }
        //编辑商品
        public ICommand EditGoods_Command
        {
            get
            {
                return new Command((obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        return;
                    }
                    // Only rows whose exact runtime type is ZhangOutQuery are accepted; a subclass
                    // instance also returns here.
                    if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
                    {
                        return;
                    }

                    EditZhangOutTuiHuoViewModel.EditZhangOutParameter edit = new EditZhangOutTuiHuoViewModel.EditZhangOutParameter();
                    // The editor gets a Clone of the row rather than the row itself. The edited
                    // row comes back through the EditZhangOut message and replaces the entry with
                    // the same Guid; a DeleteZhangOut message removes it.
                    edit.zhangOut = (ZhangOutQuery)((ZhangOutQuery)obj).Clone();
                    edit.顾客ID = this.Customer.顾客ID;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangOutTuiHuoViewModel), edit, "", true);
                });
            }
        }
        //添加商品
        public ICommand AddGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        return;
                    }
                    if (this.Customer == null)
                    {
                        this.Toast("请先选择顾客");
                        return;
                    }
                    if (this.LibNow == null)
                    {
                        this.Toast("请选择仓库");
                        return;
                    }
                    PiaoOutSelectGoodsViewModel.Initparameter parameter = new PiaoOutSelectGoodsViewModel.Initparameter();
                    // A warehouse must be chosen, yet the selector is given 仓库ID 0 whatever LibNow
                    // holds. The chosen lines return as a collection through the EditZhangOut
                    // message from PiaoOutSelectGoodsViewModel and are merged by Guid in do_注册消息.
                    parameter.仓库ID = 0; //强制为0
                    parameter.顾客ID = this.Customer.顾客ID;
                    parameter.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售退货;
                    await Service_界面跳转.ShowWindows(typeof(PiaoOutSelectGoodsViewModel), parameter, false, "选择商品");
                }
             );
            }
        }
        //删除明细
        public ICommand DeleteGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        return;
                    }
                    if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
                    {
                        return;
                    }
                    // The row is found by Guid rather than by reference, so a clone sent back from
                    // the line editor still removes the matching entry. An unknown Guid removes
                    // nothing, but the totals are still recomputed.
                    ZhangOutQuery zhang=Biz_所有业务.libOut_查询.get_By_GUID(new List<ZhangOutQuery>(this.OutZhangInfos), (obj as ZhangOutQuery).Guid);
                    if (zhang != null)
                    {
                        this.OutZhangInfos.Remove(zhang);
                    }
                    this.refresh_合计();
                });
            }
        }

        //删除票
        public ICommand DeletePiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        return;
                    }
                    // The user must confirm first. Delete_票 also returns true when the ticket was
                    // never stored, so an unsaved draft just closes. Only a true result refreshes
                    // the new-ticket list and closes the page.
                    if (!await this.ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消")) { return; }

                    if (this.Delete_票().Result_Data)
                    {
                        MessagingCenter.Send(this, "RefreshPiaoOutNew");
                       await  Service_界面跳转.CloseWindows();
                    }
                    
                });
            }
        }
        #endregion
        public ICommand CancelAuditPiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (this.Is草稿票)
                    {
                        return;
                    }
                    // Reversal applies only to a stored ticket that is no longer a draft, and it
                    // needs the reverse-audit right and a confirmation.
                    if(this.outpiao.销售票ID == 0)
                    {
                        return;
                    }
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权())
                    {
                        this.Toast("没有单据反审核权,不能反审核");
                        return;
                    }
                    if(!await this.ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }
                    // FanShenHe_票 runs on the stored 销售票ID. On success the three refresh messages
                    // update the main page and both ticket lists, and the page then closes through
                    // the base class's ClosingWindows_Command.
                    var result_fanShenHe=Biz_所有业务.libOut_编辑.FanShenHe_票(this.outpiao.销售票ID);
                    if (!string.IsNullOrEmpty(result_fanShenHe.ErrorMessage))
                    {
                        this.Toast(result_fanShenHe.ErrorMessage);
                        return;
                    }
                    //刷新界面
                    MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshMainFromPiaoOutTuiHuo");
                    MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew");
                    MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld");
                    //关闭界面
                    this.ClosingWindows_Command.Execute(null);
                });
            }
        }
        #region 属性
        /// <summary>
        /// 是否新增票
        /// </summary>
        private bool _Is_新增票;
        /// <summary>
        /// True for a new ticket until Save succeeds or Delete_票 removes the stored ticket. Its
        /// value is passed to Save_票 as is是否新增.
        /// </summary>
        public bool Is_新增票
        {
            get
            {
                return this._Is_新增票;
            }
            set
            {
                this._Is_新增票 = value;
                OnPropertyChanged("Is_新增票");
            }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        private string _单据号;
        public string 单据号
        {
            get
            {
                return this._单据号;
            }
            set
            {
                this._单据号 = value;
                OnPropertyChanged("单据号");
            }
        }
        /// <summary>
        /// 日期
        /// </summary>
        private DateTime _PiaoDate;
        public DateTime PiaoDate
        {
            get
            {
                return this._PiaoDate;
            }
            set
            {
                this._PiaoDate = value;
                OnPropertyChanged("PiaoDate");
            }
        }

        /// <summary>
        /// 顾客
        /// </summary>
        private CustomerQuery _customer;
        public CustomerQuery Customer
        {
            get { return this._customer; }
            set
            {
                this._customer = value;
                OnPropertyChanged("Customer");
            }
        }

        /// <summary>
        ///员工集合
        /// </summary>
        private ObservableCollection<Employee> _employes;
        public ObservableCollection<Employee> Employes
        {
            get
            {
                return this._employes;
            }
            set
            {
                this._employes = value;
                OnPropertyChanged("Employes");
            }
        }
        /// <summary>
        /// 员工
        /// </summary>
        private Employee _employeNow;
        public Employee EmployeNow
        {
            get { return this._employeNow; }
            set
            {
                this._employeNow = value;
                OnPropertyChanged("EmployeNow");
            }
        }

        /// <summary>
        /// 仓库集合
        /// </summary>
        private ObservableCollection<Lib> _libs;
        /// <summary>
        /// InitializeAsync builds this list from the active warehouses and appends a final (全部仓库)
        /// entry with 仓库ID 0.
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get
            {
                return this._libs;
            }
            set
            {
                this._libs = value;
                OnPropertyChanged("Libs");
            }
        }
        /// <summary>
        /// 仓库
        /// </summary>
        private Lib _libNow;
        public Lib LibNow
        {
            get { return this._libNow; }
            set
            {
                this._libNow = value;
                OnPropertyChanged("LibNow");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _备注;
        public string 备注
        {
            get
            {
                return this._备注;
            }
            set
            {
                this._备注 = value;
                OnPropertyChanged("备注");
            }
        }

        /// <summary>
        /// 销售票
        /// </summary>
        private PiaoOut _outpiao;
        /// <summary>
        /// Null until a ticket is loaded or saved for the first time. A 销售票ID of 0 means nothing is
        /// stored; Delete_票, the menu and reverse audit test for that.
        /// </summary>
        public PiaoOut outpiao
        {
            get
            {
                return this._outpiao;
            }
            set
            {
                this._outpiao = value;
                OnPropertyChanged("outpiao");
            }
        }

        /// <summary>
        /// 是否是草稿票
        /// </summary>
        private bool _Is草稿票;
        /// <summary>
        /// Gates editing: the edit commands, Save and the menu's draft options require true.
        /// show_票帐 sets it from 票状态, and a completed audit or a successful Delete_票 clears it.
        /// </summary>
        public bool Is草稿票
        {
            get
            {
                return this._Is草稿票;
            }
            set
            {
                this._Is草稿票 = value;
                OnPropertyChanged("Is草稿票");
            }
        }

        /// <summary>
        ///帐集合
        /// </summary>
        private ObservableCollection<ZhangOutQuery> _outZhangInfos;
        /// <summary>
        /// May be null until the first line arrives, and the message handlers create it on demand.
        /// isSave and the close handler treat null and empty alike.
        /// </summary>
        public ObservableCollection<ZhangOutQuery> OutZhangInfos
        {
            get
            {
                return this._outZhangInfos;
            }
            set
            {
                this._outZhangInfos = value;
                OnPropertyChanged("OutZhangInfos");
            }
        }

        /// <summary>
        /// 是否可以编辑日期
        /// </summary>
        private bool _IsEnabled日期;
        /// <summary>
        /// Follows the operator's date-change right at start-up. Loading a non-draft ticket turns
        /// it off.
        /// </summary>
        public bool IsEnabled日期
        {
            get
            {
                return this._IsEnabled日期;
            }
            set
            {
                this._IsEnabled日期 = value;
                OnPropertyChanged("IsEnabled日期");
            }
        }

        /// <summary>
        /// 是否可以编辑仓库
        /// </summary>
        private bool _IsEnabled仓库;
        /// <summary>
        /// Turned off in chain mode and when the loaded ticket is not a draft.
        /// </summary>
        public bool IsEnabled仓库
        {
            get
            {
                return this._IsEnabled仓库;
            }
            set
            {
                this._IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }

        /// <summary>
        /// 品种数
        /// </summary>
        private int _品种数;
        /// <summary>
        /// 品种数, 总数量 and 金额 are display totals, written only by refresh_合计.
        /// </summary>
        public int 品种数
        {
            get
            {
                return this._品种数;
            }
            set
            {
                this._品种数 = value;
                OnPropertyChanged("品种数");
            }
        }
        /// <summary>
        /// 总数量
        /// </summary>
        private decimal _总数量;
        public decimal 总数量
        {
            get
            {
                return this._总数量;
            }
            set
            {
                this._总数量 = value;
                OnPropertyChanged("总数量");
            }
        }
        /// <summary>
        /// 金额
        /// </summary>
        private decimal _金额;
        public decimal 金额
        {
            get
            {
                return this._金额;
            }
            set
            {
                this._金额 = value;
                OnPropertyChanged("金额");
            }
        }
        #endregion

        public EditPiaoOutTuiHuoViewModel() : base()
        {
            // The single menu button opens the action sheet. Save later sets Is_是否显示 on every
            // button in MenubtnLists.
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, this.Menu_Command));
        }
        public override void InitializeAsync(object navigationData)
        {
            //获取权限
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            IsEnabled仓库 = true;
            //获取员工集合.       Employes
            var result_Employees = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员);
            // An error here returns before any defaults are set and before do_注册消息, so the page
            // then receives no line messages.
            if (!string.IsNullOrEmpty(result_Employees.ErrorMessage))
            {
                this.Toast(result_Employees.ErrorMessage);
                return;
            }
            if (result_Employees.Result_Data != null && result_Employees.Result_Data.Count != 0)
            {
                Employes = new ObservableCollection<Employee>(result_Employees.Result_Data);
            }
            // The first salesperson is the default; SwitchCustomer may replace it from the
            // customer's 默认业务员.
            if (Employes != null && Employes.Count != 0)
            {
                EmployeNow = Employes[0];
            }

            //根据顾客
                SwitchCustomer();

            //获取库集合
            Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
            if (Libs == null)
            {
                Libs = new ObservableCollection<Lib>();
            }
            //添加一个所有仓库对象
            Libs.Add(new Lib { 仓库名称 = "(全部仓库)", 仓库ID = 0 });
            if (Libs != null && Libs.Count != 0)
            {
                // The (全部仓库) entry was just appended, so it is the last item, and LibNow defaults
                // to warehouse ID 0 unless chain mode replaces it below.
                LibNow = Libs[Libs.Count - 1];
            }

            //判断是否是连锁模式
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                // In chain mode the warehouse is fixed to ChainModeLibID and can't be changed. The
                // same ID is later sent as 强制仓库ID when saving.
                IsEnabled仓库 = false;
                LibNow = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            //当前日期
            PiaoDate = DateTime.Now.Date;

            //默认顾客
            {
                // The default customer is set for every start-up, and loading an existing ticket
                // then overwrites it. An error returns before message registration.
                var result = Biz_所有业务.doc_顾客.Query_默认顾客();
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    this.Toast(result.ErrorMessage);
                    return;
                }
                Customer = result.Result_Data;

            }

            //如果点击编辑时
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutZhangOutCustomerQuery))
            {
                // A PiaoOutZhangOutCustomerQuery opens an existing ticket, and show_票帐 decides
                // draft state from its 票状态. With no data a new draft starts. Any other non-null
                // type leaves both flags false, so the page opens read-only.
                this.Is_新增票 = false;
                show_票帐((PiaoOutZhangOutCustomerQuery)navigationData);
            }
            else if (navigationData == null)
            {
                this.Is_新增票 = this.Is草稿票 = true;
            }
            // Subscribing comes last, after the lists, customer and ticket are in place.
            this.do_注册消息();
        }

        public override bool OnEvent_关闭页()
        {
            // Returning false keeps the page open. A draft without lines is deleted; if it was
            // never stored, nothing is called. A draft with lines is saved with 保存退出. Any failure
            // keeps the page open, and a non-draft page closes at once.
            if (this.Is草稿票 == true)
            {
                if (this.OutZhangInfos == null || this.OutZhangInfos.Count == 0)
                {
                    if (this.Delete_票().Result_Data == false)
                    {
                        return false;
                    }
                   
                }
                else
                {
                    BizResult<int> result_save = this.Save(Enum_SaveType.保存退出, this.Is_新增票);
                    if (!string.IsNullOrEmpty(result_save.ErrorMessage))
                    {
                        this.Toast(result_save.ErrorMessage);
                        return false;
                    }
                    if(result_save.Result_Data == 0)
                    {
                        this.Toast("保存草稿票失败");
                        return false;

                    }
                    
                }
                MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew");
            }
            // Subscriptions are dropped only on the path that returns true, when the page will
            // close.
            this.do_注销消息();
            return true;
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            if (Is草稿票 == true)
            {
                // Three menus. A draft with no stored ID offers only 打印; a stored draft adds 删除草稿;
                // an audited ticket offers 打印 and 反审核. Printing a draft saves it first.
                if(this.outpiao == null || this.outpiao.销售票ID == 0)
                {

                    Service_对话框.ActionSheet(this.GetType(),"",
                        new ActionSheetOption("打印", () =>
                        {
                            this.Print_Command.Execute(null);
                            return;
                        })
                        );
                    return;
                }
                Service_对话框.ActionSheet(this.GetType(), "",
                   new ActionSheetOption("打印", () =>
                   {
                       this.Print_Command.Execute(null);
                       return;
                   }),
                   new ActionSheetOption("删除草稿", () =>
                   {
                       this.DeletePiao_Command.Execute(null);
                       return;
                   })
                   );
                return;
            }
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("打印", () =>
                {
                    this.Print_Command.Execute(null);
                    return;
                }),
                new ActionSheetOption("反审核", () =>
                {
                    this.CancelAuditPiao_Command.Execute(null);
                    return;
                })
                );
        }

        #region 方法
        /// <summary>
        /// 判断是否能保存
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> isSave()
        {
            // Checks run in order: customer, at least one line, a set date, then a warehouse. The
            // first failing check's message is returned.
            if (Customer == null)
            {
                return new BizResult<bool>("请选择顾客", false);
            }
            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加销售明细", false);
            }
            if (PiaoDate == DateTime.MinValue)
            {
                return new BizResult<bool>("请选择日期", false);
            }
            if (LibNow == null)
            {
                return new BizResult<bool>("请选择仓库");
            }

            return new BizResult<bool>(true);
        }
        /// <summary>
        /// 保存
        /// </summary>
        private BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {

            // Saving is refused on a read-only ticket. Validation errors come back as an error
            // text with ID 0, so every caller checks both the text and the ID.
            if (Is草稿票 == false)
            {
                return new BizResult<int>($"只读状态，不允许保存", 0);
            }
            BizResult<Boolean> result = isSave();
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                return new BizResult<int>(result.ErrorMessage, 0);
            }
            if (result.Result_Data == false)
            {
                return new BizResult<int>("不能保存草稿单", 0);
            }
            //组装成保存票类SavePiaoOut
            SavePiaoOut savepiao = new SavePiaoOut();
            // While outpiao is null the ticket goes out with ID 0. A loaded or saved ticket keeps
            // its stored ID.
            savepiao.销售票ID = this.outpiao == null ? 0 : this.outpiao.销售票ID;
            savepiao.销售方式 = "销售退货";
            savepiao.日期 = PiaoDate;
            savepiao.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            savepiao.业务员 = this.EmployeNow == null ? "" : this.EmployeNow.姓名;
            savepiao.备注 = this.备注;
            savepiao.单据号 = this.单据号;
            // 强制仓库ID is the chain-mode warehouse, which is 0 outside chain mode. 退入仓库ID is the
            // selected warehouse, which can be the 0 of (全部仓库).
            savepiao.强制仓库ID = global_Set.Instance.ChainModeLibID;
            savepiao.退入仓库ID = this.LibNow.仓库ID;
            savepiao.顾客ID = this.Customer.顾客ID;
            savepiao.品种数 = this.OutZhangInfos.Count;
            IList<SaveZhangOut> zhangitems = new List<SaveZhangOut>();
            // Each line is copied field by field into a SaveZhangOut. The line's 零售价 is sent as
            // 折前售价, and the line's own 仓库ID is kept per line.
            foreach (var item in this.OutZhangInfos)
            {
                SaveZhangOut zhangitem = new SaveZhangOut();
                zhangitem.销售帐ID = item.销售帐ID;
                zhangitem.仓库ID = item.仓库ID;
                zhangitem.利润 = item.利润;
                zhangitem.卖价 = item.卖价;
                zhangitem.商品ID = item.商品ID;
                zhangitem.帐备注 = item.帐备注;
                zhangitem.序列号 = item.序列号;
                zhangitem.成本金额 = item.成本金额;
                zhangitem.批号 = item.批号;
                zhangitem.折扣 = item.折扣;
                zhangitem.数量 = item.数量;
                zhangitem.有效期 = item.有效期;
                zhangitem.赠品标志 = item.赠品标志;
                zhangitem.进价 = item.进价;
                zhangitem.销售金额 = item.销售金额;
                zhangitem.帐供应商ID = item.帐供应商ID;
                zhangitem.折前售价 = item.零售价;
                zhangitems.Add(zhangitem);
            }
            int 销售票ID = 0;
            // Save_票 reports the ID through the ref argument and also returns a result. A zero ref
            // ID is reported as failure before any error text is examined. An error text with a
            // nonzero ID closes the page and returns ID 0.
            var res=Biz_所有业务.libOut_编辑.Save_票(savepiao, zhangitems, savetype, is是否新增,global_Set.Instance.benJiHao,ref 销售票ID);
            if (销售票ID == 0)
            {
                return new BizResult<int>("保存草稿票失败", 0);
            }
            if (!string.IsNullOrEmpty(res.ErrorMessage))
            {
                Service_界面跳转.CloseWindows();
                return new BizResult<int>(res.ErrorMessage, 0);
            }

            // Once saved, the ticket is no longer new, and the menu buttons become visible.
            Is_新增票 = false;
            foreach (Menubtn item in this.MenubtnLists)
            {
                item.Is_是否显示 = true;
            }
            //刷新销售明细
            if(this.outpiao == null)
            {
                // After a first save, outpiao holds only the new ID, which is enough for later
                // saves, deletes and audits to address the stored ticket.
                this.outpiao = new PiaoOut();
                this.outpiao.销售票ID = res.Result_Data;
            }
            return res;
        }

        /// <summary>
        /// 删除一笔销售帐
        /// </summary>
        /// <param name="arg"></param>
        private void Vm_event_DeleteRefreshZhang(object arg)
        {
            // Same steps as the DeleteZhangOut handler in do_注册消息. It forwards to
            // DeleteGoods_Command, which also requires a draft.
            if(this.OutZhangInfos == null)
            {
                return;
            }
            if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
            {
                this.Toast("传入参数失败");
                return;
            }
            DeleteGoods_Command.Execute(arg);
        }
        /// <summary>
        /// 新增销售帐
        /// </summary>
        /// <param name="arg"></param>
        private void Vm_event_SaveRefreshZhang(object arg)
        {
            if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
            {
                this.Toast("传入参数失败");
                return;
            }

            // Same merge as the line editor's EditZhangOut handler: a line whose Guid is already
            // present replaces that entry in place, and any other line is appended.
            ZhangOutQuery zhang = (ZhangOutQuery)arg;
            if (this.OutZhangInfos == null)
            {
                this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
            }
            List<ZhangOutQuery> 原始集合 = new List<ZhangOutQuery>();
            原始集合.AddRange(this.OutZhangInfos);
            if (Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(this.OutZhangInfos), zhang.Guid))
            {
                int index = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(this.OutZhangInfos), zhang);
                if (index < 0)
                {
                    this.Toast("保存销售明细失败");
                    return;
                }
                this.OutZhangInfos[index] = zhang;
            }
            else
            {
                this.OutZhangInfos.Add(zhang);
            }
            //刷新界面数据
            refresh_合计();

        }
        /// <summary>
        /// 销毁所有注册属性
        /// </summary>
        private void do_注销消息()
        {
            //注销明细删除
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut");
            //注销明细保存
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "EditZhangOut");
            //注销审核销售票
            MessagingCenter.Unsubscribe<PayOutLibTuiHuoViewModel, Sale_ShouKuan>(this, "AuditPiaoOutTuiHuo");
            //注销销售明细的添加
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut");


        }
        /// <summary>
        /// 新增或编辑顾客
        /// </summary>
        /// <param name="arg"></param>
        private void Event_UpdateCustomer(object obj)
        {
            // The dialog's close argument is cast to CustomerQuery. SwitchCustomer then picks the
            // salesperson from the new customer's 默认业务员.
            Customer = (CustomerQuery)obj;
            SwitchCustomer();

        }

        /// <summary>
        /// 注册消息
        /// </summary>
        private void do_注册消息()
        {
            /// <summary>
            /// 查询商品界面的参照明细集合传回来
            /// </summary>
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut", async (PiaoOutSelectGoodsViewModel sender, ObservableCollection<ZhangOutQuery> arg) =>
            {
                //判断是否更新还是新增
                if (arg == null)
                {
                    // A null collection is reported, an empty one is ignored, and the lines are
                    // merged one at a time.
                    this.Toast("传入明细错误");
                    return;
                }
                ObservableCollection<ZhangOutQuery> outzhangs = arg;
                if (outzhangs.Count < 1)
                {
                    return;
                }
                foreach (ZhangOutQuery item in outzhangs)
                {
                    // Lines are merged by Guid. For example, with existing lines A and B and an
                    // incoming batch of edited A and new C, A is replaced at index 0 and C is
                    // appended, giving three lines.
                    if (this.OutZhangInfos == null || this.OutZhangInfos.Count == 0 || Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(this.OutZhangInfos), item.Guid) == false)
                    {

                        if (this.OutZhangInfos == null)
                        {
                            this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                        }
                        this.OutZhangInfos.Add(item);
                    }
                    else
                    {
                        // A Guid that was found but whose index can't be resolved stops the batch
                        // there. Lines already merged stay, and totals are not refreshed on that
                        // path.
                        int index = Biz_所有业务.libOut_查询.GetIndex(this.OutZhangInfos, item);
                        if (index < 0)
                        {
                            this.Toast("获取更新帐信息失败");
                            return;
                        }
                        this.OutZhangInfos[index] = item;
                    }
                }


                //刷新界面数据
                refresh_合计();

            });
            //注册明细删除
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut", (EditZhangOutTuiHuoViewModel sender, ZhangOutQuery arg) =>
            {
                // A delete from the line editor is ignored while no lines exist. Otherwise it goes
                // through DeleteGoods_Command, which removes by Guid and recomputes totals.
                if (this.OutZhangInfos == null)
                {
                    return;
                }
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    this.Toast("传入参数失败");
                    return;
                }
                DeleteGoods_Command.Execute(arg);

            });
            //注册明细保存
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "EditZhangOut", async (EditZhangOutTuiHuoViewModel sender, ZhangOutQuery arg) =>
            {
                //判断是否更新还是新增
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    this.Toast("传入参数失败");
                    return;
                }

                // This handler and the goods-selection handler both listen to EditZhangOut.
                // MessagingCenter keys subscriptions by sender and argument types, so each sender
                // reaches only its own handler, and do_注销消息 removes each pair separately.
                ZhangOutQuery zhang = (ZhangOutQuery)arg;
                if (this.OutZhangInfos == null)
                {
                    this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                }
                List<ZhangOutQuery> 原始集合 = new List<ZhangOutQuery>();
                原始集合.AddRange(this.OutZhangInfos);
                // An edited line with a known Guid replaces its entry in place, keeping its
                // position in the list; a line with a new Guid is appended.
                if (Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(this.OutZhangInfos), zhang.Guid))
                {
                    int index = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(this.OutZhangInfos), zhang);
                    if (index < 0)
                    {
                        this.Toast("保存销售明细失败");
                        return;
                    }
                    this.OutZhangInfos[index] = zhang;
                }
                else
                {
                    this.OutZhangInfos.Add(zhang);
                }
                //刷新界面数据
                refresh_合计();

            });
            
        
            //审核收款窗口传来的收款信息
            MessagingCenter.Subscribe<PayOutLibTuiHuoViewModel, Sale_ShouKuan>(this, "AuditPiaoOutTuiHuo", async (PayOutLibTuiHuoViewModel sender, Sale_ShouKuan arg) =>
            {
                if(arg == null || arg.GetType() != typeof(Sale_ShouKuan))
                {
                    return;
                }
                Sale_ShouKuan 审核收付款 = arg;
                // The payment's date is overwritten with the ticket date before the audit, so both
                // carry the same 日期.
                审核收付款.日期 = PiaoDate;
                var progress = UserDialogs.Instance.Loading("加载中···");
                var task = new Task(async () =>
                {
                    using (progress)
                    {
                        // The audit uses the 销售票ID stored by the save in AuditPiao_Command. A
                        // failure leaves the ticket as a busy draft and the page open.
                        BizResult<bool> result=Biz_所有业务.libOut_编辑.ShenHe_票(this.outpiao.销售票ID,审核收付款, global_Set.Instance.benJiHao);
                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                        {
                            this.Toast(result.ErrorMessage);
                            return;
                        }
                        if (result.Result_Data == false)
                        {
                            this.Toast("审核销售单失败");
                            return;
                        }
                        this.Toast("审核销售票成功");
                        // The page turns read-only as soon as the audit succeeds, before the busy
                        // flag is cleared. A failure to clear the flag then returns with the page
                        // read-only but still open and subscribed.
                        this.Is草稿票 = false;
                        //取消票忙状态
                        BizResult<bool> result_Clear = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, this.outpiao.销售票ID); 
                        if (!string.IsNullOrEmpty(result_Clear.ErrorMessage))
                        {
                            this.Toast(result_Clear.ErrorMessage);
                            return;
                        }
                        if (result_Clear.Result_Data == false)
                        {
                            this.Toast("取消忙状态失败");
                            return;
                        }
                        //刷新界面
                        MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshMainFromPiaoOutTuiHuo");
                        MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew");
                        MessagingCenter.Send<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld");
                        // Subscriptions are dropped before the page closes, because this path
                        // closes the page directly rather than through OnEvent_关闭页.
                        this.do_注销消息();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            //关闭界面
                            Service_界面跳转.CloseWindows();
                        });
                    }
                });
                task.Start();
            });
        }
        /// <summary>
        /// 显示票帐
        /// </summary>
        private bool show_票帐(PiaoOutZhangOutCustomerQuery piaoOutZhangOut)
        {
            // The customer is rebuilt with its ID, name and 预收款. Other fields, such as
            // 默认业务员, are left at their defaults. Printing reads 预收款 from this object.
            PiaoOut piao = piaoOutZhangOut.piao;
            Customer = new CustomerQuery();
            Customer.顾客ID = piaoOutZhangOut.customer.顾客ID;
            Customer.顾客名称 = piaoOutZhangOut.customer.顾客名称;
            Customer.预收款 = piaoOutZhangOut.customer.预收款;

            if (this.Employes != null && this.Employes.Count != 0)
            {

                // The salesperson is found by the name stored on the ticket in 业务员, among the
                // loaded salespeople.
                EmployeNow = Biz_所有业务.doc_员工.Query_员工(new List<Employee>(this.Employes), piao.业务员);
            }
            // The warehouse is replaced only when the ticket's 仓库ID matches an entry in Libs;
            // otherwise the current choice stays.
            var lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(new List<Lib>(this.Libs), piao.仓库ID);
            if (lib != null)
            {
                LibNow = lib;
            }
            this.备注 = piao.备注;
            // Any 票状态 other than 草稿 makes the page read-only and locks the date and warehouse
            // fields.
            this.Is草稿票 = (piao.票状态 == "草稿" ? true : false);
            this.Is草稿票 = (piao.票状态 == "草稿" ? true : false);
            if (!this.Is草稿票)
            {

                this.IsEnabled日期 = false;
                this.IsEnabled仓库 = false;
            }


            this.PiaoDate = piao.日期;
            this.单据号 = piao.单据号;
            // The line list is replaced as a whole by the loaded lines, outpiao takes the loaded
            // ticket, and the totals are recomputed from the new list.
            this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>(piaoOutZhangOut.zhang);
            this.outpiao = piao;
            refresh_合计();

            return true;
        }
        //打印
        public ICommand Print_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // A draft is saved and reloaded first, so the printout uses stored values such
                    // as 票号 and 收款额. A failed save or reload stops printing, and the save's error
                    // text is appended to the message.
                    if (Is草稿票)
                    {
                        BizResult<int> result_save = Save(Enum_SaveType.保存, Is_新增票);
                        if (result_save == null || result_save.Result_Data == 0)
                        {
                            this.Toast(result_save == null ? "保存草稿票失败。" : "保存草稿票失败。" + result_save.ErrorMessage);
                            return;
                        }
                        var result_查询_销售票 = Biz_所有业务.libOut_查询.Query_一张销售单(result_save.Result_Data);
                        if (!string.IsNullOrEmpty(result_查询_销售票.ErrorMessage))
                        {

                            this.Toast(result_查询_销售票.ErrorMessage);
                            return;
                        }
                        this.show_票帐(result_查询_销售票.Result_Data);
                    }
                    // A ticket with no lines or no outpiao is not printed, and neither is anything
                    // when no printer is configured.
                    if (this.outpiao == null || this.OutZhangInfos == null || this.OutZhangInfos.Count == 0)
                    {
                        this.Toast("销售票帐错误，不能打印");
                        return;
                    }
                    if(global_Set.Instance.printerConfig == null)
                    {
                        this.Toast("请先设置打印机");
                        return;
                    }
                    //创建打印工具
                    decimal 找零 = outpiao.收银 - outpiao.收款额;
                    // The 找零 computed above is 收银 minus 收款额. For example, 100 tendered on 85 due
                    // prints 15.
                    DataType dt = new DataType();
                    //打印
                    Business.公共.PrintUtil util = null;
                    util = new Business.公共.PrintUtil(global_Set.Instance.printerConfig);
                    util.addItem("日期", this.outpiao.日期.ToString());
                    util.addItem("票号", this.outpiao.票号);
                    util.addItem("顾客", this.Customer.顾客名称);
                    foreach (ZhangOutQuery item in this.OutZhangInfos)
                    {
                        ZhangOutQuery zhang = (ZhangOutQuery)item;
                        // A missing barcode is printed as 无. The value is written into the row
                        // object in OutZhangInfos itself.
                        if (zhang.条码 == null)
                        {
                            zhang.条码 = "无";
                        }
                        util.addItem(zhang.品名, zhang.卖价, zhang.数量, "(" + zhang.单位 + ")", zhang.条码);
                    }

                    util.addItem("合计", dt.string_from_decimal(this.outpiao.销售金额) + "元", "抹零", dt.string_from_decimal(this.outpiao.优惠额)  + "元");
                    util.addItem("应收", dt.string_from_decimal( this.outpiao.收款额) + "元", "实收", dt.string_from_decimal(this.outpiao.收银)  + "元");
                    util.addItem("找零", dt.string_from_decimal(找零) + "元", "积分", dt.string_from_decimal( this.outpiao.本次积分));
                    // 预收款余额 is read from Customer, which show_票帐 rebuilt with the ticket's
                    // customer data.
                    util.addItem("收款员", this.outpiao.收款员, "预收款余额", dt.string_from_decimal(this.Customer.预收款) + "元" );
                    this.Toast("正在打印请稍等...");
                    // Print returns a string. When an IDevice instance is registered, the string
                    // and the printer config are passed to its GetBlueList.
                    string res=util.Print();

                    //提示蓝牙list
                    IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
                    if (device != null)
                    {
                        await device.GetBlueList(global_Set.Instance.printerConfig,res);
                    }
                });
            }
        }
        private BizResult<bool> Delete_票()
        {
            // With no stored ticket, nothing is deleted and the result is true, so callers treat
            // an unsaved draft as already gone.
            if (this.outpiao != null && this.outpiao.销售票ID != 0)
            {
                var result = Biz_所有业务.libOut_编辑.Delete_票(this.outpiao.销售票ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    this.Toast(result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (result.Result_Data == false)
                {
                    this.Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                // After a successful delete the page is neither a draft nor new. The busy flag for
                // this machine's benJiHao is then cleared, and only a failure of that call returns
                // false.
                this.Is草稿票= this.Is_新增票 = false;
                this.Toast("删除草稿票成功");
                BizResult<bool> result_Clear = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.新销售票, global_Set.Instance.benJiHao, this.outpiao.销售票ID);
                if (!string.IsNullOrEmpty(result_Clear.ErrorMessage))
                {
                    this.Toast(result_Clear.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            return new BizResult<bool>(true);
        }
        /// <summary>
        /// 刷新界面数据
        /// </summary>
        private void refresh_合计()
        {
            // Totals are reset to zero first, so a null list shows zeros. Otherwise 品种数 is the
            // line count and the sums come from libOut_查询; for example, two lines give 品种数 2.
            this.品种数 = 0;
            this.金额 = decimal.Zero;
            this.总数量 = decimal.Zero;
            if (this.OutZhangInfos != null)
            {
                this.品种数 = this.OutZhangInfos.Count;
                this.金额 = Biz_所有业务.libOut_查询.get_总销售额(new List<ZhangOutQuery>(this.OutZhangInfos));
                this.总数量 = Biz_所有业务.libOut_查询.get_总销售数量(new List<ZhangOutQuery>(this.OutZhangInfos));
            }
        }
        /// <summary>
        /// 根据顾客切换默认业务员
        /// </summary>
        private void SwitchCustomer()
        {
            // No change is made without a customer or a loaded salesperson list.
            if (Customer == null || Employes == null || Employes.Count == 0)
            {
                return;
            }
            // The salesperson is matched by name against the customer's 默认业务员; when no name
            // matches, the first salesperson is used.
            Employee emploeNow = Biz_所有业务.doc_员工.get_员工_By_姓名(this.Employes, Customer.默认业务员);
            // The customer named "默认顾客" always gets the first salesperson, even if it has a
            // default salesperson of its own.
            if (emploeNow == null || Customer.顾客名称.Equals("默认顾客"))
            {
                this.EmployeNow = this.Employes[0];
            }
            else
            {
                this.EmployeNow = emploeNow;
            }
        }
        #endregion
    }
}

/*
 * Drives a sales-out ticket screen. InitializeAsync loads salespeople, warehouses and a default
 * customer, then either shows an existing ticket passed in as navigation data or starts a new
 * draft. Line items live in OutZhangInfos. Other screens send new or edited items back through
 * MessagingCenter, and every change re-runs refresh_合计. Auditing first saves the draft, checks the
 * below-cost right, reloads the ticket and opens the payment screen; that screen's "AuditPiaoOut"
 * message then performs the audit. Closing saves a non-empty draft or deletes an empty one, and
 * do_注销消息 removes the subscriptions on close, delete or audit.
 */
using Business;
using Business.公共;
using Frame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Business.Biz_所有业务;

namespace Stock
{
    /// <summary>
    /// 销售出库页面
    /// </summary>
    public class EditPiaoOutViewModel : ViewModelBase
    {
        /// <summary>
        /// Each of these expression-bodied command properties builds a new Command every time it is
        /// read. This one opens the action sheet that OnEvent_请求弹出菜单列表 picks from the current draft
        /// state and save state.
        /// </summary>
        public ICommand Menu_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            OnEvent_请求弹出菜单列表();
        });
        /// <summary>
        /// The customer can only change on a draft that has no line items. The current 顾客ID is
        /// handed to goods selection and item editing, so existing rows were built against the
        /// customer already chosen.
        /// </summary>
        public ICommand ChooseCustomer_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            //状态非法退出
            if (this.Is草稿票 == false)
                return;

            if (this.OutZhangInfos != null && this.OutZhangInfos.Count != 0)
            {
                Toast("有销售明细不允许切换顾客");
                return;
            }
            else
            {
                // The dialog's close event hands the chosen customer to Event_UpdateCustomer,
                // which also re-picks the salesperson. The handler is attached again on each tap
                // that reaches this branch.
                Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectCustomerViewModel)).Event_CloseWindow += this.Event_UpdateCustomer;
            }
        });
        /// <summary>
        /// Audit starts only on a draft that has a salesperson, and only when the operator holds
        /// the audit right. The work then runs on a background Task under a loading dialog. It ends
        /// by opening PayOutLibViewModel, whose "AuditPiaoOut" message (handled in
        /// do_接收消息_选择供应商_删除帐_保存帐_审核收款) does the actual audit.
        /// </summary>
        public ICommand AuditPiao_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            //状态非法退出
            if (this.Is草稿票 == false)
                return;

            if (this.EmployeNow == null)
            {
                Toast("业务员未填写，无法审核");
                return;
            }
            if (sys_操作员.isHaveRight_业务_单据审核权() == false)
            {
                Toast("没有单据审核权，不能审核");
                return;
            }

            // The loading dialog is disposed by the using block inside the task. It therefore
            // stays visible until the background work finishes or leaves early through any of the
            // return statements.
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // The task is started below and not awaited, so the command returns at once while the
            // save, checks and query run off the UI thread.
            Task t1 = new Task(async () =>
            {
                using (progress)
                {
                    // Saving first gives the ticket a stored ID that the later query and the
                    // payment screen need. Result_Data carries that ID, and 0 is treated as
                    // failure even when no error message is set.
                    BizResult<int> tuple_save = this.Save(Enum_SaveType.保存草稿, this.Is_新增票);
                    if (String.IsNullOrEmpty(tuple_save.ErrorMessage) == false)
                    {
                        this.Toast(tuple_save.ErrorMessage);
                        return;
                    }
                    else
                    {
                        if (tuple_save.Result_Data == 0)
                        {
                            this.Toast("保存草稿票失败");
                            return;
                        }
                    }

                    //判断有没有权限
                    if (sys_操作员.isHaveRight_业务_低于进价销售权() == false)
                    {
                        //销售额低于进价
                        foreach (ZhangOutQuery q in this.OutZhangInfos)
                        {
                            // Gift rows (赠品标志 == 1) are skipped. Any other row whose 进价 is above
                            // its 卖价 stops the audit: 进价 10 with 卖价 8 blocks it, 进价 8 with 卖价 10
                            // passes. The draft has already been saved by this point.
                            if (q.赠品标志 != 1)
                                if (q.进价 > q.卖价)
                                {
                                    this.Toast("没有低于进价销售权," + q.品名 + "的进价低于售价,不允许审核收款!");
                                    return;
                                }
                        }
                    }

                    //查询销售票帐
                    BizResult<PiaoOutZhangOutCustomerQuery> tuple_销售票帐 = libOut_查询.Query_一张销售单(tuple_save.Result_Data);
                    // The saved ticket is read back by ID, so the payment screen works from stored
                    // totals. show_票帐 then refreshes the screen from the same data, including
                    // outpiao.
                    if (String.IsNullOrEmpty(tuple_销售票帐.ErrorMessage) == false)
                    {
                        this.Toast(tuple_销售票帐.ErrorMessage);
                        return;
                    }
                    //用于向界面显示时使用
                    this.show_票帐(tuple_销售票帐.Result_Data);
                    
                    //请求收款
                    收付款_窗口传参 收款实始化 = new 收付款_窗口传参();
                    // The payment request names the customer as the counterparty and offers its
                    // 预收款 as the prepaid balance. It sets the total due to the ticket's 销售金额 and
                    // lists this single ticket for that full amount.
                    收款实始化.关联单位ID = tuple_销售票帐.Result_Data.piao.顾客ID;
                    收款实始化.单位名称 = tuple_销售票帐.Result_Data.customer.顾客名称;
                    收款实始化.预收付金额 = tuple_销售票帐.Result_Data.customer.预收款;
                    收款实始化.总应收付金额 = tuple_销售票帐.Result_Data.piao.销售金额;
                    收款实始化.Add票(new 收付款_采购销售票() { 收付款金额 = tuple_销售票帐.Result_Data.piao.销售金额, 票ID = tuple_销售票帐.Result_Data.piao.销售票ID });
                    // Navigation is marshalled to the main thread because this code is running on
                    // the background task.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await Service_界面跳转.ShowWindows(typeof(PayOutLibViewModel), 收款实始化, false, "销售收款");
                    });
                }
            });
            t1.Start();
        });
        /// <summary>
        /// Editing opens EditZhangOutViewModel with the result of Clone rather than the list row
        /// itself. The row in OutZhangInfos is replaced only when the "EditZhangOut" message
        /// returns and is matched by Guid.
        /// </summary>
        public ICommand EditGoods_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == false)
                return;
            // The exact-type comparison accepts only ZhangOutQuery itself, not a derived type,
            // before the casts below.
            if (obj == null)
                return;
            //转换成正式的类型
            if (typeof(ZhangOutQuery) != obj.GetType())
                return;

            //重新构造参数
            EditZhangOutViewModel.EditZhangOutParameter tuple_参数 = new EditZhangOutViewModel.EditZhangOutParameter();
            tuple_参数.zhangOut = (ZhangOutQuery)(((ZhangOutQuery)obj).Clone());
            tuple_参数.顾客ID = this.Customer.顾客ID;
            Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangOutViewModel), tuple_参数, "", true);
        });
        public ICommand AddGoods_ByXlh_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == false)
                return;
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
            // Serial-number entry needs both a customer and a warehouse. Its result comes back
            // through the SelectGoodsByXLHViewModel "EditZhangOut" subscription, which appends the
            // row.
            Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectGoodsByXLHViewModel), this.Customer.顾客ID);
        });
        public ICommand AddGoods_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == false)
                return;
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
            // The goods picker receives the warehouse, customer and the 销售出库 mode. It answers with
            // a collection through the PiaoOutSelectGoodsViewModel "EditZhangOut" subscription,
            // which merges the rows by Guid.
            PiaoOutSelectGoodsViewModel.Initparameter 出库参数 = new PiaoOutSelectGoodsViewModel.Initparameter();
            出库参数.仓库ID = LibNow.仓库ID;
            出库参数.顾客ID = Customer.顾客ID;
            出库参数.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售出库;
            await Service_界面跳转.ShowWindows(typeof(PiaoOutSelectGoodsViewModel), 出库参数, false, "选择商品");
        });
        public ICommand DeleteGoods_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == false)
                return;
            //删除明细不需要选择确认
            if (obj == null)
                return;
            //转换成正式的类型
            if (typeof(ZhangOutQuery) != obj.GetType())
                return;
            // The row is looked up by Guid in a List copy, not by reference. This lets an object
            // coming from another screen, such as the one sent by the "DeleteZhangOut" message,
            // remove the matching row.
            ZhangOutQuery q = libOut_查询.Get_ZhangOutQuery(new List<ZhangOutQuery>(OutZhangInfos), ((ZhangOutQuery)obj).Guid);
            if (q != null)
                this.OutZhangInfos.Remove(q);
            // Totals are recomputed even when no row matched. Once the list is empty, refresh_合计
            // re-enables the warehouse picker.
            this.refresh_合计();
        });
        public ICommand DeletePiao_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == false)
                return;
            // Deletion needs confirmation. Delete_票 removes the stored ticket only if it has an
            // ID; an unsaved draft counts as deleted successfully.
            if (await this.ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消") == false)
                return;
            //删掉票
            if (this.Delete_票().Result_Data)
            {
                // The refresh message is sent before unsubscribing and closing, so views
                // subscribed to "RefreshPiaoOutNew" can reload.
                Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutNew");
                this.do_注销消息();
                await Service_界面跳转.CloseWindows();
            }
        });
        public ICommand CopyPiao_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            // Copying applies only to a non-draft ticket that has a stored ID.
            if (this.Is草稿票 == true)
                return;
            if (this.outpiao.销售票ID == 0)
                return;
            if (await this.ShowConfirmAsync("确定复制当前票吗?", "提示", "确定", "取消") == false)
                return;
            // The copy is made under the current operator's 操作员ID. On success this page is closed
            // through ClosingWindows_Command.
            BizResult<bool> tuple_result = libOut_编辑.Copy_票(outpiao.销售票ID, Biz_操作员和权限.Instance.nowOperator.操作员ID);
            if (String.IsNullOrEmpty(tuple_result.ErrorMessage) == false)
            {
                this.Toast(tuple_result.ErrorMessage);
                return;
            }
            Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutNew");
            this.ClosingWindows_Command.Execute(null);   
        });
        public ICommand CancelAuditPiao_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == true)
                return;
            if (this.outpiao.销售票ID == 0)
                return;
            // Reverse audit requires a non-draft stored ticket, the reverse-audit right and a
            // confirmation.
            if (sys_操作员.isHaveRight_业务_单据反审核权() == false)
            {
                Toast("没有单据反审核权,不能反审核");
                return;
            }
            if (await this.ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消") == false)
                return;
            BizResult<bool> tuple_result = libOut_编辑.FanShenHe_票(outpiao.销售票ID);
            if (String.IsNullOrEmpty(tuple_result.ErrorMessage) == false)
            {
                this.Toast(tuple_result.ErrorMessage);
                return;
            }
            // Three refresh messages are broadcast after a reverse audit, because the ticket
            // changes status and affects every view subscribed to them.
            Xamarin.Forms.MessagingCenter.Send(this, "RefreshMainFromPiaoOut");
            Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutNew");
            Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutOld");
            this.ClosingWindows_Command.Execute(null);
        });
        public ICommand Print_Command => new Xamarin.Forms.Command(async (obj) =>
        {
            if (this.Is草稿票 == true)
            {
                // A draft is saved and read back before printing, so outpiao holds stored values
                // such as 票号, 收款额 and 收银. A non-draft prints what is already loaded.
                BizResult<int> tuple_save = this.Save(Enum_SaveType.保存草稿, this.Is_新增票);
                // A null result or ID 0 stops printing, and any error text is appended to the
                // failure message.
                if (tuple_save == null || tuple_save.Result_Data == 0)
                {
                    this.Toast((tuple_save == null) ? "保存草稿票失败。" : "保存草稿票失败。" + tuple_save.ErrorMessage);
                    return;
                }
                //查询销售票帐
                BizResult<PiaoOutZhangOutCustomerQuery> tuple_销售票帐 = libOut_查询.Query_一张销售单(tuple_save.Result_Data);
                if (String.IsNullOrEmpty(tuple_销售票帐.ErrorMessage) == false)
                {
                    this.Toast(tuple_销售票帐.ErrorMessage);
                    return;
                }
                //用于向界面显示时使用
                this.show_票帐(tuple_销售票帐.Result_Data);
            }
                
            // Printing needs a loaded ticket with at least one line, and a configured printer.
            if (this.outpiao == null || this.OutZhangInfos == null || this.OutZhangInfos.Count == 0)
            {
                this.Toast("销售票帐错误，不能打印");
                return;
            }
            if (global_Set.Instance.printerConfig == null)
            {
                this.Toast("请先设置打印机");
                return;
            }
            // Change is cash received minus amount due. For example, 收银 100 and 收款额 87.5 give
            // 12.5.
            decimal decimal_找零 = this.outpiao.收银 - this.outpiao.收款额;
            DataType result = new DataType();

            //打印
            PrintUtil printUtil_one = null;
            printUtil_one = new PrintUtil(global_Set.Instance.printerConfig);
            printUtil_one.addItem("日期", this.outpiao.日期.ToString());
            // The hour is unpadded and the minute is padded to two digits, so 9 hours 5 minutes
            // prints as "9:05".
            printUtil_one.addItem("时间", this.outpiao.时间.Hour.ToString() + ":" + this.outpiao.时间.Minute.ToString("00"));
            printUtil_one.addItem("票号", this.outpiao.票号);
            if (global_Set.Instance.printerConfig.是否显示顾客名称)
            {
                printUtil_one.addItem("顾客", this.Customer.顾客名称);
            }
            if (global_Set.Instance.printerConfig.是否显示顾客电话)
            {
                printUtil_one.addItem("顾客电话", this.Customer.联系电话);
            }
            if (global_Set.Instance.printerConfig.是否显示顾客地址)
            {
                printUtil_one.addItem("顾客地址", this.Customer.顾客地址);
            }
            foreach (ZhangOutQuery q in this.OutZhangInfos)
            {
                // A missing barcode is replaced with "无" on the row object itself. The replacement
                // therefore stays in OutZhangInfos after printing.
                if (q.条码 == null)
                    q.条码 = "无";
                // Each line prints name, price, quantity, unit in parentheses and barcode.
                printUtil_one.addItem(q.品名, q.卖价, q.数量, "(" + q.单位 + ")", q.条码);
            }
            // The summary rows each pair two label/value columns, and amounts are formatted
            // through DataType.string_from_decimal.
            printUtil_one.addItem("合计", result.string_from_decimal(this.outpiao.销售金额) + "元", "抹零", result.string_from_decimal(this.outpiao.优惠额) + "元");
            printUtil_one.addItem("应收", result.string_from_decimal(this.outpiao.收款额) + "元", "实收", result.string_from_decimal(this.outpiao.收银) + "元");
            printUtil_one.addItem("找零", result.string_from_decimal(decimal_找零) + "元", "积分", result.string_from_decimal(this.outpiao.本次积分));
            if (global_Set.Instance.printerConfig.是否显示付款方式)
            {
                printUtil_one.addItem("付款方式", this.outpiao.付款方式, "", "");
            }
            if (global_Set.Instance.printerConfig.是否显示单据备注)
            {
                printUtil_one.addItem("备注", this.outpiao.备注, "", "");
            }

            this.Toast("正在打印请稍等...");
            // Print returns the built output as a string.
            string result_print = printUtil_one.Print();

            // The output and printer config go to whatever IDevice instance ToolHepler resolves.
            // When none resolves, the text is built but not sent anywhere.
            var opendeviceInstance = ToolHepler.Get_接口对应的实例<IDevice>();
            if (opendeviceInstance != null)
                await opendeviceInstance.GetBlueList(global_Set.Instance.printerConfig, result_print);
        });


        /// <summary>
        /// show_票帐 replaces Customer with a new CustomerQuery that carries only ID, name, address
        /// and phone.
        /// </summary>
        private Business.CustomerQuery _customer;
        /// <summary>
        /// 顾客
        /// </summary>
        public Business.CustomerQuery Customer
        {
            get { return _customer; }
            set { _customer = value; this.OnPropertyChanged("Customer"); }
        }


        private DateTime _PiaoDate;
        /// <summary>
        /// 票日期
        /// </summary>
        public DateTime PiaoDate
        {
            get { return _PiaoDate; }
            set { _PiaoDate = value; this.OnPropertyChanged("PiaoDate"); }
        }


        private ObservableCollection<Employee> _employes;
        /// <summary>
        /// 员工集合
        /// </summary>
        public ObservableCollection<Employee> Employes
        {
            get { return _employes; }
            set { _employes = value; this.OnPropertyChanged("Employes"); }
        }


        private Employee _employeNow;
        /// <summary>
        /// 当前业务员
        /// </summary>
        public Employee EmployeNow
        {
            get { return _employeNow; }
            set { _employeNow = value; this.OnPropertyChanged("EmployeNow"); }
        }


        private ObservableCollection<Lib> _libs;
        /// <summary>
        /// 仓库集合
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set { _libs = value; this.OnPropertyChanged("Libs"); }
        }


        private Lib _libNow;
        /// <summary>
        /// 当前仓库
        /// </summary>
        public Lib LibNow
        {
            get { return _libNow; }
            set { _libNow = value; this.OnPropertyChanged("LibNow"); }
        }


        private string _单据号;
        /// <summary>
        /// 单据号
        /// </summary>
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; this.OnPropertyChanged("单据号"); }
        }

        /// <summary>
        /// Every editing command checks this flag first. It is set from 票状态 == "草稿" when a ticket
        /// is shown, and cleared after a delete or an audit.
        /// </summary>
        private bool _Is草稿票;
        /// <summary>
        /// 是否是草稿单
        /// </summary>
        public bool Is草稿票
        {
            get { return _Is草稿票; }
            set { _Is草稿票 = value; this.OnPropertyChanged("Is草稿票"); }
        }


        /// <summary>
        /// Line items shown and saved for the ticket. Rows are matched by Guid when edits come back
        /// from other screens.
        /// </summary>
        private ObservableCollection<ZhangOutQuery> _outZhangInfos;
        /// <summary>
        /// 销售明细
        /// </summary>
        public ObservableCollection<ZhangOutQuery> OutZhangInfos
        {
            get { return _outZhangInfos; }
            set { _outZhangInfos = value; this.OnPropertyChanged("OutZhangInfos"); }
        }


        private decimal _总数量;
        /// <summary>
        /// 总数量
        /// </summary>
        public decimal 总数量
        {
            get { return _总数量; }
            set { _总数量 = value; this.OnPropertyChanged("总数量"); }
        }


        /// <summary>
        /// Null or 销售票ID 0 means the ticket has never been stored. The menu, Delete_票, Copy and
        /// reverse audit all branch on this.
        /// </summary>
        private Business.PiaoOut _outpiao;
        /// <summary>
        /// 销售票
        /// </summary>
        public Business.PiaoOut outpiao
        {
            get { return _outpiao; }
            set { _outpiao = value; this.OnPropertyChanged("outpiao"); }
        }


        private bool _IsEnabled日期;
        /// <summary>
        /// 日期
        /// </summary>
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set { _IsEnabled日期 = value; this.OnPropertyChanged("IsEnabled日期"); }
        }


        /// <summary>
        /// refresh_合计 sets this to true only while there are no line items, and chain mode forces
        /// it to false during initialization.
        /// </summary>
        private bool _IsEnabled仓库;
        /// <summary>
        /// 仓库
        /// </summary>
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set { _IsEnabled仓库 = value; this.OnPropertyChanged("IsEnabled仓库"); }
        }


        private int _品种数;
        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; this.OnPropertyChanged("品种数"); }
        }


        private decimal _金额;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; this.OnPropertyChanged("金额"); }
        }


        private String _备注;
        /// <summary>
        /// 备注
        /// </summary>
        public String 备注
        {
            get { return _备注; }
            set { _备注 = value; this.OnPropertyChanged("备注"); }
        }


        /// <summary>
        /// Passed to Save_票 as is是否新增, and set to false after the first successful save.
        /// </summary>
        private bool _Is_新增票;
        /// <summary>
        /// 是否是新增票
        /// </summary>
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            set { _Is_新增票 = value; this.OnPropertyChanged("Is_新增票"); }
        }


        /// <summary>
        /// Order matters here: employees and warehouses must be loaded before show_票帐, because it
        /// looks up the salesperson by name and the warehouse by ID.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, this.Menu_Command));
            this.IsEnabled日期 = sys_操作员.isHaveRight_业务_日期修改权();
            this.IsEnabled仓库 = true;
            //加载销售员
            BizResult<IList<Employee>> qemp = doc_员工.Query_员工(EmployeeType.业务员);
            if (String.IsNullOrEmpty(qemp.ErrorMessage) == false)
            {
                this.Toast(qemp.ErrorMessage);
                return;
            }
            if (qemp.Result_Data != null && qemp.Result_Data.Count != 0)
                this.Employes = new ObservableCollection<Employee>(qemp.Result_Data);
            if (this.Employes != null && this.Employes.Count != 0)
                this.EmployeNow = this.Employes[0];
            this.SwitchCustomer();
            //加载仓库
            this.Libs = new ObservableCollection<Lib>(doc_仓库.Query_非停用(Biz_缓存资料.libList));
            if (this.Libs == null)
                this.Libs = new ObservableCollection<Lib>();
            // A "(全部仓库)" entry with 仓库ID 0 is appended last and selected by default. A new ticket
            // therefore starts on warehouse ID 0 unless chain mode picks one below.
            this.Libs.Add(new Lib() { 仓库名称 = "(全部仓库)", 仓库ID = 0 });
            if (this.Libs != null && this.Libs.Count != 0)
                this.LibNow = this.Libs[this.Libs.Count - 1];
            // A non-zero ChainModeLibID locks the ticket to that warehouse and disables the
            // picker. Save also sends it as 强制仓库ID.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                this.IsEnabled仓库 = false;
                this.LibNow = doc_仓库.Query_仓库_By仓库ID(this.Libs, global_Set.Instance.ChainModeLibID);
            }
            this.PiaoDate = DateTime.Now.Date;
            // The default customer applies to a new ticket. show_票帐 overwrites it when an existing
            // ticket is passed in.
            BizResult<CustomerQuery> qcus = doc_顾客.Query_默认顾客();
            if (String.IsNullOrEmpty(qcus.ErrorMessage) == false)
            {
                this.Toast(qcus.ErrorMessage);
                return;
            }
            this.Customer = qcus.Result_Data;

            // An existing ticket arrives as exactly PiaoOutZhangOutCustomerQuery, and show_票帐 sets
            // the draft flag from its status. Null starts a new draft. Any other argument leaves
            // both flags false.
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutZhangOutCustomerQuery))
            {
                Is_新增票 = false;
                show_票帐((PiaoOutZhangOutCustomerQuery)navigationData);
            }
            else if (navigationData == null)
            {
                Is_新增票 = Is草稿票 = true;  
            }
            // The message subscriptions are registered only when initialization has got this far.
            this.do_接收消息_选择供应商_删除帐_保存帐_审核收款();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // A draft offers print, plus delete once it has a stored ID. A non-draft offers copy,
            // print and reverse audit.
            if (Is草稿票)
            {
                if (this.outpiao == null || this.outpiao.销售票ID == 0)
                {
                    //不存在草稿单
                    Service_对话框.ActionSheet(this.GetType(), "",
                        new Acr.UserDialogs.ActionSheetOption("打印",
                                            async () =>
                                            {
                                                Print_Command.Execute(null);
                                            }
                        )
                    );  
                }
                else
                {
                    Service_对话框.ActionSheet(this.GetType(), "",
                        new Acr.UserDialogs.ActionSheetOption("打印",
                                            async () =>
                                            {
                                                Print_Command.Execute(null);
                                            }
                        ),
                        new Acr.UserDialogs.ActionSheetOption("删除草稿",
                                            async () =>
                                            {
                                                DeletePiao_Command.Execute(null);
                                            }
                        )
                    );
                }

            }
            else
            {
                Service_对话框.ActionSheetNew(
                    this.TitleView,
                    this.GetType(), "",
                    new Acr.UserDialogs.ActionSheetOption("复制票",
                                            async () =>
                                            {
                                                CopyPiao_Command.Execute(null);
                                            }
                    ),
                    new Acr.UserDialogs.ActionSheetOption("打印",
                                            async () =>
                                            {
                                                Print_Command.Execute(null);
                                            }
                    ),
                    new Acr.UserDialogs.ActionSheetOption("反审核",
                                            async () =>
                                            {
                                                CancelAuditPiao_Command.Execute(null);
                                            }
                    )
                );
            }
        }

        /// <summary>
        /// Returns false when the draft could not be deleted or saved, and true otherwise. An empty
        /// draft is deleted, so no empty ticket stays stored; a non-empty one is saved as 保存为草稿单.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            //如果是草稿单,就保存,或删除
            if (this.Is草稿票)
            {
                if (this.OutZhangInfos == null || this.OutZhangInfos.Count == 0)
                {
                    if (this.Delete_票().Result_Data == false)
                        return false;
                }
                else
                {
                    BizResult<int> tuple_save = this.Save(Enum_SaveType.保存为草稿单, this.Is_新增票);
                    if (String.IsNullOrEmpty(tuple_save.ErrorMessage) == false)
                    {
                        this.Toast(tuple_save.ErrorMessage);
                        return false;
                    }
                    if (tuple_save.Result_Data == 0)
                    {
                        this.Toast("保存草稿票失败");
                        return false;
                    }
                }
                // The list refresh is sent only for drafts, since non-draft tickets are not
                // changed by closing.
                Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutNew");
            }
            this.do_注销消息();
            return true;
        }

        /// <summary>
        /// 用于完成显示销售票帐
        /// </summary>
        /// <param name="piaoOutZhangOut"></param>
        /// <returns></returns>
        private bool show_票帐(PiaoOutZhangOutCustomerQuery piaoOutZhangOut)
        {
            // The customer is copied field by field into a fresh CustomerQuery. The salesperson is
            // matched by name, and the warehouse by ID; the current warehouse is kept when the ID
            // is not found. The method always returns true.
            PiaoOut 票 = piaoOutZhangOut.piao;
            this.Customer = new CustomerQuery();
            this.Customer.顾客ID = piaoOutZhangOut.customer.顾客ID;
            this.Customer.顾客名称 = piaoOutZhangOut.customer.顾客名称;
            this.Customer.顾客地址 = piaoOutZhangOut.customer.顾客地址;
            this.Customer.联系电话 = piaoOutZhangOut.customer.联系电话;
            if (this.Employes != null && this.Employes.Count != 0)
                this.EmployeNow = doc_员工.get_员工_By_姓名(new List<Employee>(this.Employes), 票.业务员);
            Lib libTemp = doc_仓库.get_仓库_By_仓库ID(new List<Lib>(this.Libs), 票.仓库ID);
            if (libTemp != null)
                this.LibNow = libTemp;
            this.备注 = 票.备注;
            // Any status other than "草稿" makes the ticket read-only and disables the date and
            // warehouse pickers.
            this.Is草稿票 = 票.票状态 == "草稿" ? true : false;
            if (this.Is草稿票 == false)
            {
                this.IsEnabled日期 = false;
                this.IsEnabled仓库 = false;
            }
            this.PiaoDate = 票.日期;
            this.单据号 = 票.单据号;

            // The rows from the query replace the list, and outpiao is set before totals are
            // recomputed.
            this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>(piaoOutZhangOut.zhang);
            this.outpiao = 票;
            this.refresh_合计();
            return true;
        }

        /// <summary>
        /// 删除当前活跃的忙票
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> Delete_票()
        {
            // Only a stored ticket (销售票ID != 0) is deleted. Each failure shows a toast and returns
            // false.
            if (outpiao != null && outpiao.销售票ID != 0)
            {
                //说明已经保存的票，需要删除这张票.
                BizResult<bool> tuple_result = libOut_编辑.Delete_票(outpiao.销售票ID);
                if (String.IsNullOrEmpty(tuple_result.ErrorMessage) == false)
                {
                    this.Toast(tuple_result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (tuple_result.Result_Data == false)
                {
                    this.Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                // Clearing both flags after a delete means OnEvent_关闭页 will not try to save or
                // delete this ticket again.
                this.Is草稿票 = this.Is_新增票 = false;
                this.Toast("删除草稿票成功");
                // The busy state is cleared using the ticket type, global_Set.Instance.benJiHao
                // and the deleted ticket's ID.
                BizResult<bool> tuple_status = sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                if (String.IsNullOrEmpty(tuple_status.ErrorMessage) == false)
                {
                    this.Toast(tuple_status.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            else
                return new BizResult<bool>(true);
        }

        /// <summary>
        /// Validates customer, line items, a date other than DateTime.MinValue and a warehouse. The
        /// first failing check returns its message.
        /// </summary>
        private BizResult<bool> isSave()
        {
            if (this.Customer == null)
            {
                return new BizResult<bool>("请选择顾客", false);
            }
            if (this.OutZhangInfos == null && this.OutZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加销售明细", false);
            }
            if (this.PiaoDate == DateTime.MinValue)
            {
                return new BizResult<bool>("请选择日期", false);
            }
            if (this.LibNow == null)
                return new BizResult<bool>("请选择仓库");
            return new BizResult<bool>(true);
        }

        /// <summary>
        /// Checks for items, draft state and isSave, then builds a SavePiaoOut header plus one
        /// SaveZhangOut per row and hands them to Save_票. The returned Result_Data is the ticket
        /// ID, and 0 means failure.
        /// </summary>
        private BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {
            if (this.OutZhangInfos == null || this.OutZhangInfos.Count == 0)
                return new BizResult<int>("请添加商品", 0);
            if (this.Is草稿票 == false)
                return new BizResult<int>("只读状态，不允许保存", 0);
            BizResult<bool> tuple_是否保存 = this.isSave();
            if (String.IsNullOrEmpty(tuple_是否保存.ErrorMessage) == false)
            {
                return new BizResult<int>(tuple_是否保存.ErrorMessage, 0);
            }
            if (tuple_是否保存.Result_Data == false)
            {
                return new BizResult<int>("不能保存草稿单", 0);
            }

            //构造销售票
            SavePiaoOut 销售票 = new SavePiaoOut();
            // An unstored ticket sends ID 0. After the first save, outpiao carries the stored ID,
            // so later saves target the same ticket.
            销售票.销售票ID = this.outpiao == null ? 0 : this.outpiao.销售票ID;
            销售票.销售方式 = "销售出库";
            销售票.日期 = this.PiaoDate;
            销售票.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            销售票.业务员 = this.EmployeNow == null ? "" : this.EmployeNow.姓名;
            销售票.备注 = this.备注;
            销售票.单据号 = this.单据号;
            销售票.仓库ID = this.LibNow.仓库ID;
            // ChainModeLibID is sent alongside the warehouse chosen on screen.
            销售票.强制仓库ID = global_Set.Instance.ChainModeLibID;
            销售票.顾客ID = this.Customer.顾客ID;
            销售票.品种数 = OutZhangInfos.Count;

            IList<SaveZhangOut> tuple_明细 = new List<SaveZhangOut>();

            foreach (ZhangOutQuery q in this.OutZhangInfos)
            {
                SaveZhangOut tuple_销售票明细 = new SaveZhangOut();
                tuple_销售票明细.销售帐ID = q.销售帐ID;
                tuple_销售票明细.仓库ID = q.仓库ID;
                tuple_销售票明细.利润 = q.利润;
                tuple_销售票明细.卖价 = q.卖价;
                tuple_销售票明细.商品ID = q.商品ID;
                tuple_销售票明细.帐备注 = q.帐备注;
                tuple_销售票明细.序列号 = q.序列号;
                tuple_销售票明细.成本金额 = q.成本金额;
                tuple_销售票明细.批号 = q.批号;
                tuple_销售票明细.折扣 = q.折扣;
                tuple_销售票明细.数量 = q.数量;
                tuple_销售票明细.有效期 = q.有效期;
                tuple_销售票明细.赠品标志 = (int)q.赠品标志;
                tuple_销售票明细.进价 = q.进价;
                // 折前售价 is filled from the row's 零售价.
                tuple_销售票明细.折前售价 = q.零售价;
                tuple_销售票明细.销售金额 = q.销售金额;
                tuple_销售票明细.帐供应商ID = q.帐供应商ID;
                tuple_明细.Add(tuple_销售票明细);
            }
            int tempID = 0;
            // Save_票 also writes an ID into tempID through ref.
            BizResult<int> tuple_result = libOut_编辑.Save_票(销售票, tuple_明细, savetype, is是否新增,global_Set.Instance.benJiHao,ref tempID);
            // A zero tempID is treated as failure before the error message is looked at.
            if (tempID == 0)
            {
                return new BizResult<int>("保存失败", 0);
            }
            if (String.IsNullOrEmpty(tuple_result.ErrorMessage) == false)
            {
                // When Save_票 reports an error, CloseWindows is called without awaiting, and the
                // message is returned.
                Service_界面跳转.CloseWindows();
                return new BizResult<int>(tuple_result.ErrorMessage, 0);
            }

            //保存票成功
            Is_新增票 = false;
            // After a successful save, every menu button is made visible, and Is_新增票 is false for
            // later saves.
            foreach (Menubtn btn in MenubtnLists)
            {
                btn.Is_是否显示 = true;
            }
            // When the first save creates the ticket, outpiao gets only its ID. This is enough for
            // Delete_票 and for later saves to reuse the ticket.
            if (this.outpiao == null)
            {
                outpiao = new PiaoOut();
                outpiao.销售票ID = tuple_result.Result_Data;
            }
            return tuple_result;
        }

        /// <summary>
        /// 注销消息
        /// </summary>
        private void do_注销消息()
        {
            // Each Unsubscribe must use the same sender type, argument type and message name as
            // its Subscribe to take effect.
            Xamarin.Forms.MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut");
            Xamarin.Forms.MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "EditZhangOut");
            Xamarin.Forms.MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel, ZhangOutQuery>(this, "EditZhangOut");
            Xamarin.Forms.MessagingCenter.Unsubscribe<PayOutLibViewModel, Sale_ShouKuan>(this, "AuditPiaoOut");
        }
        /// <summary>
        /// 响应{选择顾客}传递参数
        /// </summary>
        /// <param name="obj"></param>
        private void Event_UpdateCustomer(object obj)
        {
            // The closing dialog's argument is cast to CustomerQuery, and the salesperson is
            // re-chosen for that customer.
            this.Customer = (CustomerQuery)obj;
            this.SwitchCustomer();
        }

        private void do_接收消息_选择供应商_删除帐_保存帐_审核收款()
        {
            // A delete request from the item editor goes through DeleteGoods_Command, so the same
            // draft check and Guid match apply.
            Xamarin.Forms.MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut", (sender, arg) =>
            {
                if (this.OutZhangInfos == null)
                    return;
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    this.Toast("传入参数失败");
                    return;
                }
                this.DeleteGoods_Command.Execute(arg);
            });

            // Rows from serial-number selection are always appended, never merged by Guid.
            Xamarin.Forms.MessagingCenter.Subscribe<SelectGoodsByXLHViewModel, ZhangOutQuery>(this, "EditZhangOut", async (sender, arg) =>
            {

                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    this.Toast("传入参数失败");
                    return;
                }
                ZhangOutQuery q = (ZhangOutQuery)arg;
                if (this.OutZhangInfos == null)
                    this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                //说明是新增加的，一定不存在，直接加入到列表中
                this.OutZhangInfos.Add(q);
                this.refresh_合计();
            });

            // An edited row replaces the row with the same Guid, or is appended if none is found.
            Xamarin.Forms.MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "EditZhangOut", async (sender, arg) =>
            {

                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    this.Toast("传入参数失败");
                    return;
                }
                ZhangOutQuery q = (ZhangOutQuery)arg;
                if (this.OutZhangInfos == null)
                    this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                List<ZhangOutQuery> zhangInfos = new List<ZhangOutQuery>();
                zhangInfos.AddRange(OutZhangInfos);
                if (libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), q.Guid))
                {
                    //说明存在，需要更新
                    //查询所在行
                    int temp=  libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), q);
                    // A negative index means the Guid was found but its row could not be located,
                    // so the list is left unchanged.
                    if (temp < 0)
                    {
                        this.Toast("保存销售明细失败");
                        return;
                    }
                    OutZhangInfos[temp] = q;
                }
                else
                {
                    //说明是新增加的，一定不存在，直接加入到列表中
                    this.OutZhangInfos.Add(q);
                }
                this.refresh_合计();
            });

            // The picker sends a whole collection. Each item is appended when its Guid is new and
            // replaces the existing row otherwise.
            Xamarin.Forms.MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入明细错误");
                    return;
                }
                ObservableCollection<ZhangOutQuery> temp = (ObservableCollection<ZhangOutQuery>)arg;
                if (temp.Count < 1)
                {
                    return;
                }
                //遍历
                foreach (ZhangOutQuery q in temp)
                {
                    List<ZhangOutQuery> zhangInfos = new List<ZhangOutQuery>();
                    if ((this.OutZhangInfos != null) && (this.OutZhangInfos.Count > 0))
                        zhangInfos.AddRange(this.OutZhangInfos);
                    // An empty or null list always means append, which skips the Guid lookup.
                    if ((this.OutZhangInfos == null) || (this.OutZhangInfos.Count == 0) || (libOut_查询.Is包含(zhangInfos, q.Guid) == false))
                    {
                        //说明是新增加的，一定不存在，直接加入到列表中
                        if (this.OutZhangInfos == null)
                            this.OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                        this.OutZhangInfos.Add(q);
                    }
                    else
                    {
                        //说明存在，需要更新
                        //查询所在行
                        int temp2 = libOut_查询.GetIndex(this.OutZhangInfos, q);
                        // A failed index lookup returns at once, which skips the remaining items
                        // and the totals refresh.
                        if (temp2 < 0)
                        {
                            this.Toast("获取更新帐信息失败");
                            return;
                        }
                        this.OutZhangInfos[temp2] = q;
                    }
                }
                this.refresh_合计();
            });

            Xamarin.Forms.MessagingCenter.Subscribe<PayOutLibViewModel, Business.Sale_ShouKuan>(this, "AuditPiaoOut", async (sender, arg) =>
            {
                //防止未识别的消息
                if (arg == null || arg.GetType() != typeof(Sale_ShouKuan))
                    return;

                // The payment record from PayOutLibViewModel gets the ticket's date before the
                // audit.
                Sale_ShouKuan 审核收付款 = (Sale_ShouKuan)arg;
                审核收付款.日期 = this.PiaoDate;
                var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
                Task t1 = new Task(async () =>
                {
                    using (progress)
                    {
                        // outpiao is set by the audit command's save and show_票帐 before the
                        // payment screen opens, so it carries the ticket being audited.
                        BizResult<bool> tuple_result = libOut_编辑.ShenHe_票(outpiao.销售票ID, 审核收付款, global_Set.Instance.benJiHao);
                        if (String.IsNullOrEmpty(tuple_result.ErrorMessage) == false)
                        {
                            this.Toast(tuple_result.ErrorMessage);
                            return;
                        }
                        if (tuple_result.Result_Data == false)
                        {
                            this.Toast("审核销售单失败");
                            return;
                        }
                        this.Toast("审核销售票成功");
                        //更新票状态
                        this.Is草稿票 = false;
                        //清除忙状态
                        BizResult<bool> tuple_status = sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                        // The draft flag is cleared before the busy state, so even if clearing the
                        // busy state fails, closing will not save the audited ticket as a draft.
                        if (String.IsNullOrEmpty(tuple_status.ErrorMessage) == false)
                        {
                            this.Toast(tuple_status.ErrorMessage);
                            return;
                        }
                        if (tuple_status.Result_Data == false)
                        {
                            this.Toast("取消忙状态失败");
                            return;
                        }
                        //发送成功消息
                        Xamarin.Forms.MessagingCenter.Send(this, "RefreshMainFromPiaoOut");
                        //刷新票列表
                        Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutNew");
                        Xamarin.Forms.MessagingCenter.Send(this, "RefreshPiaoOutOld");
                        //发出审核后，需要注销消息
                        this.do_注销消息();
                        // Closing the window is marshalled to the main thread because this runs on
                        // the background task.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            Service_界面跳转.CloseWindows();
                        });
                    }
                });
                t1.Start();
            });
        }

        /// <summary>
        /// Picks the salesperson named in the customer's 默认业务员. It falls back to the first employee
        /// when no name matches or when the customer is named "默认顾客".
        /// </summary>
        private void SwitchCustomer()
        {
            if (this.Customer == null || this.Employes == null || this.Employes.Count < 1)
            {
                return;
            }
            Employee templ = doc_员工.get_员工_By_姓名(this.Employes, this.Customer.默认业务员);
            // For example, a customer whose 默认业务员 matches the name of the second listed employee
            // selects that employee, while "默认顾客" always gets Employes[0].
            if (templ == null || this.Customer.顾客名称.Equals("默认顾客"))
            {
                this.EmployeNow = this.Employes[0];
            }
            else
            {
                this.EmployeNow = templ;
            }
        }

        /// <summary>
        /// Zeroes the totals, then fills 品种数 from the row count and 金额 and 总数量 from the libOut_查询
        /// sums over a List copy of the rows.
        /// </summary>
        private void refresh_合计()
        {
            this.品种数 = 0;
            this.金额 = 0;
            this.总数量 =  0;
            if (this.OutZhangInfos != null)
            {
                this.品种数 = this.OutZhangInfos.Count;
                this.金额 = libOut_查询.get_总销售额(new List<ZhangOutQuery>(this.OutZhangInfos));
                this.总数量 = libOut_查询.get_总销售数量(new List<ZhangOutQuery>(OutZhangInfos));
            }
            // The warehouse can only be changed while there are no line items, so rows already
            // chosen for one warehouse are not moved to another.
            this.IsEnabled仓库 = this.OutZhangInfos == null || this.OutZhangInfos.Count <= 0 ? true : false;
        }
    }
}

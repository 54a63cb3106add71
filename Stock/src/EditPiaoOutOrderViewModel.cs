/*
 * Backs the page for creating, editing, auditing and reverse-auditing one outgoing order ticket
 * and its detail rows (QueryZhangOutOrder). InitializeAsync loads salespeople and the default
 * customer, then either opens an existing ticket from a Query_PiaoOutOrder_ByID or starts a new
 * draft, and then subscribes to the messages through which the goods-selection and row-edit pages
 * send rows back. Each handler that changes OutZhangInfos ends by calling refresh_合计, so the
 * count, amount and quantity totals stay current. Is草稿票 gates the page: editing, saving and
 * deleting work only on drafts, and reverse audit works only on non-drafts. Save builds the
 * service objects from the bound properties and is used both by the audit command and by the close
 * handler, which saves or deletes the draft and then unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    class EditPiaoOutOrderViewModel : ViewModelBase
    {
        #region -属性- 

        /// <summary>
        /// True until the ticket has been saved once. It is passed to Save as is是否新增, and Save
        /// clears it after its first successful call.
        /// </summary>
        bool _Is_新增票;
        public bool Is_新增票
        {
            set { _Is_新增票 = value; this.OnPropertyChanged("Is_新增票"); }
            get { return this._Is_新增票; }
        }

        string _单据号;
        public string 单据号
        {
            set { _单据号 = value; this.OnPropertyChanged("单据号"); }
            get { return this._单据号; }
        }

        /// <summary>
        /// Set from the default customer, from the customer dialog or from an opened ticket.
        /// AddGoods and EditGoods pass its 顾客ID on to the pages they open.
        /// </summary>
        CustomerQuery _customer;
        public CustomerQuery Customer
        {
            set { _customer = value; this.OnPropertyChanged("Customer"); }
            get { return this._customer; }
        }

        /// <summary>
        /// Filled with 业务员 employees in InitializeAsync, and stays null if that query returns none.
        /// </summary>
        ObservableCollection<Employee> _employes;
        public ObservableCollection<Employee> Employes
        {
            set { _employes = value; this.OnPropertyChanged("Employes"); }
            get { return this._employes; }
        }

        Employee _employeNow;
        public Employee EmployeNow
        {
            set { _employeNow = value; this.OnPropertyChanged("EmployeNow"); }
            get { return this._employeNow; }
        }


        /// <summary>
        /// 交货日期
        /// </summary>
        DateTime _交货日期;
        public DateTime 交货日期
        {
            set { _交货日期 = value; this.OnPropertyChanged("交货日期"); }
            get { return this._交货日期; }
        }

        string _备注;
        public string 备注
        {
            set { _备注 = value; this.OnPropertyChanged("备注"); }
            get { return this._备注; }
        }

        /// <summary>
        /// True while the ticket is a draft. The editing commands, Save and the close-time save all
        /// check it, while CancelAuditPiao_Command requires it to be false. showPiao sets it from
        /// the ticket's 状态, a new ticket sets it true, and auditing or deleting clears it.
        /// </summary>
        bool _Is草稿票;
        public bool Is草稿票
        {
            set { _Is草稿票 = value; this.OnPropertyChanged("Is草稿票"); }
            get { return this._Is草稿票; }
        }

        /// <summary>
        /// Holds the loaded or saved ticket. For a new ticket it stays null until Save creates an
        /// object holding only the ID returned by Save_票. Later saves send that 订单票ID, and Delete_票
        /// and reverse audit use it.
        /// </summary>
        PiaoOutOrder _piaoOutOrder;
        public PiaoOutOrder piaoOutOrder
        {
            set { _piaoOutOrder = value; this.OnPropertyChanged("piaoOutOrder"); }
            get { return this._piaoOutOrder; }
        }

        /// <summary>
        /// 销售订单明细
        /// </summary>
        ObservableCollection<QueryZhangOutOrder> _outZhangInfos;
        public ObservableCollection<QueryZhangOutOrder> OutZhangInfos
        {
            set { _outZhangInfos = value; this.OnPropertyChanged("OutZhangInfos"); }
            get { return this._outZhangInfos; }
        }

        /// <summary>
        /// 品种数
        /// </summary>
        int _品种数;
        public int 品种数
        {
            set { _品种数 = value; this.OnPropertyChanged("品种数"); }
            get { return this._品种数; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        decimal _金额;
        public decimal 金额
        {
            set { _金额 = value; this.OnPropertyChanged("金额"); }
            get { return this._金额; }
        }

        /// <summary>
        /// 日期是否可修改
        /// </summary>
        bool _IsEnabled日期;
        /// <summary>
        /// Starts from the operator's date-edit right in InitializeAsync; showPiao turns it off for
        /// audited tickets.
        /// </summary>
        public bool IsEnabled日期
        {
            set
            {
                _IsEnabled日期 = value;
                this.OnPropertyChanged("IsEnabled日期");
            }
            get
            {
                return this._IsEnabled日期;
            }
        }

        /// <summary>
        /// 销售数量
        /// </summary>
        decimal _总数量;
        public decimal 总数量
        {
            set { _总数量 = value; this.OnPropertyChanged("总数量"); }
            get { return this._总数量; }
        }

        #endregion

        #region -命令- 

        /// <summary>
        /// Each read of these command properties builds a new Command. Switching customer is
        /// refused once rows exist, because the rows were chosen under the current customer ID. The
        /// chosen customer comes back through the dialog's Event_CloseWindow into
        /// Event_UpdateCustomer.
        /// </summary>
        public ICommand ChooseCustomer_Command => new Command<Object>(

            async (obj) =>
            {
                if (Is草稿票 == false) return;

                if (OutZhangInfos != null && OutZhangInfos.Count != 0)
                {
                    Toast("有销售明细不允许切换顾客");
                    return;
                }

                Service_界面跳转.ShowDialog(TitleView, typeof(SelectCustomerViewModel), null, "", false).Event_CloseWindow += Event_UpdateCustomer;
            }
            );

        public ICommand AuditPiao_Command => new Command<Object>(
            async (obj) =>
            {
                if (Is草稿票 == false) return;

                if (EmployeNow == null)
                {
                    Toast("业务员未填写，无法审核");
                    return;
                }
                


                //保存票
                BizResult<int> save_result = Save(Enum_SaveType.草稿票, this.Is_新增票);
                // The draft is saved before the user is asked to confirm, so the audit works on
                // the stored ID. If the user then cancels, the ticket stays saved as a draft and
                // Is_新增票 is already false.
                if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                {
                    Toast(save_result.ErrorMessage);
                    return;
                }

                if (save_result.Result_Data == 0) 
                {
                    Toast("保存草稿票失败");
                    return;
                }


                if (!await ShowConfirmAsync("确定审核吗?", "提示", "确定", "取消"))
                {
                    return;
                }


                // ShenHe_票 reports success or failure itself, by toast.
                ShenHe_票(save_result.Result_Data);

                MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                await Service_界面跳转.CloseWindows();
            }
            );

        public ICommand EditGoods_Command => new Command<Object>(
            async (obj) =>
            {
                if (Is草稿票 == false) return;

                if (obj == null || obj.GetType() != typeof(QueryZhangOutOrder))  return;

                EditZhangOutOrderViewModel.EditZhangOutOrderParameter e = new EditZhangOutOrderViewModel.EditZhangOutOrderParameter();
                // The row is cloned, so the edit page works on a copy. The displayed row changes
                // only when the edit page sends SaveZhangOutOrder back, and DeleteGoods_Command
                // matches returned copies by Guid.
                e.zhangOutOrder = (QueryZhangOutOrder)((QueryZhangOutOrder)obj).Clone();
                e.顾客ID = Customer.顾客ID;

                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutOrderViewModel), e,"",true);
            }
            );

        /// <summary>
        /// 添加商品
        /// </summary>
        public ICommand AddGoods_Command => new Command<Object>(
            async (obj) =>
            {
                if (Is草稿票 == false) return;

                if (Customer == null)
                {
                    this.Toast("请先选择顾客");
                    return;
                }

                // The goods window gets the customer ID and the 销售订单 selection type. Rows picked
                // there come back as a batch through the SaveZhangOutOrder message from
                // OrderSelectGoodsViewModel, which is handled in 注册消息订阅.
                PiaoOutSelectGoodsViewModel.Initparameter e = new PiaoOutSelectGoodsViewModel.Initparameter();
                e.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售订单;
                e.顾客ID = Customer.顾客ID;

                await Service_界面跳转.ShowWindows(typeof(OrderSelectGoodsViewModel), e, false, "选择商品");
            }
            );

        /// <summary>
        /// 委托进来用这个删除
        /// </summary>
        public ICommand DeleteGoods_Command => new Command<Object>(
            async (obj) =>
            {
                if (Is草稿票 == false) return;

                if (obj == null || obj.GetType() != typeof(QueryZhangOutOrder))  return;

                // Rows coming back from the edit page are clones, so the row to remove is found by
                // Guid in a copy of OutZhangInfos rather than removed by reference. If no row
                // matches, nothing is removed, but the totals are still recomputed.
                QueryZhangOutOrder queryZhangOutOrder = Biz_所有业务.libOut_订单.get_By_GUID(
                    new List<QueryZhangOutOrder>(OutZhangInfos), ((QueryZhangOutOrder)obj).Guid);
                if (queryZhangOutOrder != null)
                {
                    OutZhangInfos.Remove(queryZhangOutOrder);
                }

                refresh_合计();
            }
            );

        /// <summary>
        /// 删除当前票
        /// </summary>
        public ICommand DeletePiao_Command => new Command<Object>(

            async (obj) =>
            {
                if (Is草稿票 == false) return;

                if (!await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消"))
                {
                    return;
                }

                // Delete_票 returns true without calling the service when the ticket was never
                // saved, so a new empty draft simply closes.
                if (Delete_票().Result_Data)
                {
                    MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                    await Service_界面跳转.CloseWindows();
                }
            }
            );

        /// <summary>
        /// 反审核当前票
        /// </summary>
        public ICommand CancelAuditPiao_Command => new Command<Object>(

            async (obj) =>
            {
                // Only an audited ticket that has a stored ID can be reverse-audited, and the
                // operator also needs the reverse-audit right.
                if (Is草稿票 == true) return;

                if (piaoOutOrder.订单票ID == 0) return;

                if (Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权() == false)
                {
                    Toast("没有单据反审核权,不能反审核");
                    return;
                }

                if (!await ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消"))
                {
                    return;
                }

                BizResult<bool> result = Biz_所有业务.libOut_订单.FanShenHe_票(piaoOutOrder.订单票ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return;
                }

                // Both the New and Old refresh messages are published before the page closes
                // through the inherited ClosingWindows_Command.
                MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld");

                ClosingWindows_Command.Execute(null);
            }
            );

        /// <summary>
        /// 点击菜单
        /// </summary>
        public ICommand Menu_Command => new Command<Object>(

            async (obj) =>
            {
                OnEvent_请求弹出菜单列表();
            }
            );

        #endregion
        public EditPiaoOutOrderViewModel()
        {
            // This single menu button opens the action sheet built in OnEvent_请求弹出菜单列表.
            // InitializeAsync and Save toggle its Is_是否显示.
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));
        }

        /// <summary>
        /// Order matters here: salespeople are loaded first because SwitchCustomer and showPiao
        /// pick EmployeNow from Employes. An error from either query shows a toast and returns
        /// before the ticket is shown and before the message subscriptions are registered.
        /// </summary>
        public override void InitializeAsync(Object navigationData)
        {
            this.IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();

            //业务员
            BizResult<IList<Employee>> result = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            else
            {
                if (result.Result_Data != null && result.Result_Data.Count != 0)
                {
                    Employes = new ObservableCollection<Employee>(result.Result_Data);
                }
            }

            //默认选中第一个
            if (Employes != null && Employes.Count != 0)
            {
                // Falls back to the first salesperson. For example, with Employes = [A, B],
                // EmployeNow becomes A until a customer or a ticket picks someone else.
                EmployeNow = Employes[0];
            }

            //默认顾客
            SwitchCustomer();


            #region 顾客
            BizResult<CustomerQuery> result_cus = Biz_所有业务.doc_顾客.Query_默认顾客();
            if (!string.IsNullOrEmpty(result_cus.ErrorMessage))
            {
                Toast(result_cus.ErrorMessage);
                return;
            }
            else
            {
                // The default customer is set here. For an opened ticket, showPiao replaces it
                // with the ticket's own customer right after.
                Customer = result_cus.Result_Data;
            }
            #endregion

            //编辑打开票
            if (navigationData != null && navigationData.GetType() == typeof(Business.Query_PiaoOutOrder_ByID))
            {
                // Opening an existing ticket shows the menu, and showPiao sets the draft status
                // from the ticket's 状态.
                this.Is_新增票 = false;
                foreach (var item in MenubtnLists)
                {
                    item.Is_是否显示 = true;
                }

                showPiao((Business.Query_PiaoOutOrder_ByID)navigationData);
            }
            else if (navigationData == null)
            {
                // A new ticket starts as an unsaved draft with the menu hidden, and Save shows the
                // menu after the first successful save. A navigationData of any other type matches
                // neither branch and leaves both flags false.
                this.Is_新增票 = this.Is草稿票 = true;

                foreach (var item in MenubtnLists)
                {
                    item.Is_是否显示 = false;
                }
            }

            // Subscriptions are registered last and removed in OnEvent_关闭页.
            注册消息订阅();
        }

        /// <summary>
        /// Copies one loaded ticket into the bound properties. Only the customer's ID and name are
        /// copied, into a new CustomerQuery. EmployeNow is looked up by the ticket's 经办人 among
        /// Employes.
        /// </summary>
        void showPiao(Query_PiaoOutOrder_ByID piaoOutOrderZhangOutOrder)
        {
            PiaoOutOrder item = piaoOutOrderZhangOutOrder.piaoOutOrder;

            //查询顾客

            this.Customer = new CustomerQuery();
            Customer.顾客ID = piaoOutOrderZhangOutOrder.customer.顾客ID;
            Customer.顾客名称 = piaoOutOrderZhangOutOrder.customer.顾客名称;

            if (Employes != null && Employes.Count != 0)
            {
                this.EmployeNow = Biz_所有业务.doc_员工.Query_员工(new List<Employee>(Employes), item.经办人);
            }


            this.备注 = item.备注;
            // Draft status comes from comparing 状态 with the name of PiaoOutStaeType.草稿; for
            // example, a 状态 of "草稿" gives true.
            this.Is草稿票 = item.状态 == PiaoOutStaeType.草稿.ToString() ? true : false;

            //审核了的票不允许修改日期
            if (!this.Is草稿票)
                IsEnabled日期 = false;

            this.交货日期 = item.交货日期;

            this.单据号 = item.单据号;

            // The rows are copied into a new ObservableCollection, and refresh_合计 below then
            // recomputes each row's 金额 and the totals.
            this.OutZhangInfos = new ObservableCollection<QueryZhangOutOrder>(piaoOutOrderZhangOutOrder.zhangOutOrder);


            this.piaoOutOrder = item;


            refresh_合计();
        }

        /// <summary>
        /// Runs when the page closes. For a draft with no rows, the stored ticket is deleted; a
        /// draft with rows is auto-saved. Returning false on failure skips the unsubscribe, so the
        /// subscriptions stay in place. Audited or deleted tickets go straight to unsubscribing.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (Is草稿票)
            {
                #region 保存

                //删除草稿票
                if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                {
                    if (Delete_票().Result_Data == false) return false;
                }
                else
                {
                    BizResult<int> save_result = Save(Enum_SaveType.自动保存, this.Is_新增票);
                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        Toast(save_result.ErrorMessage);
                        return false;
                    }

                    if (save_result.Result_Data == 0) 
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }

                #endregion



                MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
            }

            注销消息订阅();

            return true;
        }

        /// <summary>
        /// The action sheet offers 删除 for drafts and 反审核 otherwise. Each option hands off to its
        /// command, which checks Is草稿票 again.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            if (Is草稿票)
            {
                Service_对话框.ActionSheet(
                  this.GetType(),
                   "",
                   new ActionSheetOption("删除",
                       async () =>
                       {
                           DeletePiao_Command.Execute(null);
                       }
                       )
                   );
            }
            else
            {
                Service_对话框.ActionSheet(
             this.GetType(),
              "",
              new ActionSheetOption("反审核",
                  async () =>
                  {
                      CancelAuditPiao_Command.Execute(null);
                  }
                  )
              );
            }
        }
            

        #region -辅助方法- 

        /// <summary>
        /// Handles the customer dialog's close event: obj is cast to CustomerQuery, and
        /// SwitchCustomer then picks the salesperson again.
        /// </summary>
        void Event_UpdateCustomer(Object obj)
        {
            Customer = (CustomerQuery)obj;
            SwitchCustomer();
        }

        /// <summary>
        /// All three subscriptions use this view model as subscriber. Two of them share the name
        /// SaveZhangOutOrder but differ in sender and argument types: one takes a batch from
        /// OrderSelectGoodsViewModel, the other one edited row from EditZhangOutOrderViewModel.
        /// </summary>
        void 注册消息订阅()
        {
            /// <summary>
            /// 保存选择的商品明细
            /// </summary>
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel, ObservableCollection<QueryZhangOutOrder>>(this, "SaveZhangOutOrder", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入明细错误");
                    return;
                }

                ObservableCollection<QueryZhangOutOrder> zhuanInGoodViewModels = arg;
                if (zhuanInGoodViewModels.Count < 1)
                {
                    return;
                }

                // Each picked row is appended if it is not yet present; otherwise it replaces the
                // existing row at the index from getIndex. A failed index lookup shows a toast and
                // returns, which skips the remaining rows and the totals refresh.
                foreach (QueryZhangOutOrder item in zhuanInGoodViewModels)
                {
                    if (OutZhangInfos == null || OutZhangInfos.Count == 0 || (Biz_所有业务.libOut_订单.is包含(new List<QueryZhangOutOrder>(OutZhangInfos), item) == false))
                    {
                        if (OutZhangInfos == null)
                        {
                            OutZhangInfos = new ObservableCollection<QueryZhangOutOrder>();
                        }

                        OutZhangInfos.Add(item);
                    }
                    else
                    {
                        int index = Biz_所有业务.libOut_订单.getIndex(OutZhangInfos, item);

                        if (index < 0)
                        {
                            this.Toast("获取更新帐信息失败");
                            return;
                        }


                        OutZhangInfos[index] = item;
                    }  
                }

                refresh_合计();
            });

            /// <summary>
            /// 删除销售明细
            /// </summary>
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "DeleteZhangOut", (sender, arg) =>
            {
                if (OutZhangInfos == null)
                {
                    return;
                }

                if (arg == null || arg.GetType() != typeof(QueryZhangOutOrder))
                {
                    this.Toast("传入参数失败");
                    return;
                }

                // Deletion goes through DeleteGoods_Command, so the draft check and the Guid
                // lookup apply here too.
                DeleteGoods_Command.Execute(arg);
            });

            /// <summary>
            /// 保存销售明细
            /// </summary>
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutOrder", async (sender, arg) =>
            {
                if (arg == null || arg.GetType() != typeof(QueryZhangOutOrder))
                {
                    this.Toast("传入参数失败");
                    return;
                }

                QueryZhangOutOrder item = arg;

                if (OutZhangInfos == null)
                {
                    OutZhangInfos = new ObservableCollection<QueryZhangOutOrder>();
                }


                List<QueryZhangOutOrder> queryZhangOutOrderList = new List<QueryZhangOutOrder>();
                queryZhangOutOrderList.AddRange(OutZhangInfos);

                // An edited row replaces its match if one exists; otherwise it is appended. The
                // totals are refreshed either way.
                if (Biz_所有业务.libOut_订单.is包含(new List<QueryZhangOutOrder>(OutZhangInfos), item))
                {
                    int index = Biz_所有业务.libOut_订单.getIndex(new List<QueryZhangOutOrder>(OutZhangInfos), item);

                    if (index < 0)
                    {
                        this.Toast("保存销售明细失败");
                        return;
                    }

                    OutZhangInfos[index] = item;
                }
                else
                {
                    OutZhangInfos.Add(item);
                }

                refresh_合计();
            });
        }

        void 注销消息订阅()
        {
            // Each Unsubscribe call uses the same sender and argument types as one of the three
            // subscriptions, so together they remove all three.
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel, ObservableCollection<QueryZhangOutOrder>>(this, "SaveZhangOutOrder");
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "DeleteZhangOut");
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutOrder");
        }

        /// <summary>
        /// Audits the saved ticket for this device's benJiHao. On success it clears the draft flag,
        /// so OnEvent_关闭页 no longer saves or deletes the ticket, and then clears the ticket's busy
        /// state. Errors are reported only by toast.
        /// </summary>
        void ShenHe_票(int 票ID)
        {
            BizResult<bool> result = Biz_所有业务.libOut_订单.ShenHe_票(票ID, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }

            if (result.Result_Data == false)
            {
                this.Toast("审核失败");
                return;
            }

            this.Toast("审核成功");

            this.Is草稿票 = false;

            //清空忙状态
            BizResult<bool> result_忙 = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.订单, global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(result_忙.ErrorMessage))
            {
                this.Toast(result_忙.ErrorMessage);
                return;
            }
        }

        /// <summary>
        /// 检查是否可以保存
        /// </summary>
        /// <returns></returns>
        BizResult<bool> isSave()
        {
            // A save needs a customer and at least one row; Save shows the message carried in the
            // result.
            if (Customer == null)
                return new BizResult<bool>("请选择顾客", false);

            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                return new BizResult<bool>("请添加销售订单明细", false);

            return new BizResult<bool>(true);
        }

        /// <summary>
        /// 保存销售订单票
        /// </summary>
        Business.BizResult<int> Save(Business.Enum_SaveType savetype, bool is是否新增)
        {
            // Non-draft tickets are refused with a zero ID. savetype tells Save_票 whether this is
            // the draft save before an audit or the auto-save on close.
            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }

            // Validation failures are shown by toast here and return a zero ID, which callers
            // treat as failure.
            BizResult<bool> result = isSave();
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return new BizResult<int>( 0);
            }

            if (result.Result_Data == false)
            {
                this.Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }

            SavePiaoOutOrder item = new SavePiaoOutOrder();
            // 订单票ID is 0 for a ticket that was never saved; otherwise it is the stored ID.
            item.订单票ID = piaoOutOrder == null ? 0 : piaoOutOrder.订单票ID;
            item.顾客ID = Customer.顾客ID;
            item.交货日期 = 交货日期;
            // 录入日期 is set to today's date, without a time, on every save.
            item.录入日期 = DateTime.Now.Date;
            item.品种数 = 品种数;
            item.单据号 = 单据号;
            item.备注 = 备注;
            item.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            // 经办人 is the selected salesperson's name, or empty when no salesperson is selected.
            item.经办人 = EmployeNow == null ? "" : EmployeNow.姓名;

            IList<SaveZhangOutOrder> saveZhangInOrderList = new List<SaveZhangOutOrder>();

            // Each row is mapped field by field. The row's 金额 is not sent; only 数量, 售价 and 折扣 are.
            for (int i = 0; i < OutZhangInfos.Count; i++)
            {
                QueryZhangOutOrder queryZhangOutOrder = OutZhangInfos[i];

                SaveZhangOutOrder saveZhangOutOrder = new SaveZhangOutOrder();


                saveZhangOutOrder.订单帐ID = queryZhangOutOrder.订单帐ID;
                saveZhangOutOrder.商品ID = queryZhangOutOrder.商品ID;
                saveZhangOutOrder.售价 = queryZhangOutOrder.售价;
                saveZhangOutOrder.帐备注 = queryZhangOutOrder.帐备注;
                saveZhangOutOrder.数量 = queryZhangOutOrder.数量;
                saveZhangOutOrder.折扣 = queryZhangOutOrder.折扣;


                saveZhangInOrderList.Add(saveZhangOutOrder);
            }


            BizResult<int> result_save = Biz_所有业务.libOut_订单.Save_票(item, saveZhangInOrderList, savetype, is是否新增, global_Set.Instance.benJiHao);
            // A message or a zero ID counts as failure and is returned as is, leaving Is_新增票 and
            // the menu unchanged.
            if (!string.IsNullOrEmpty(result_save.ErrorMessage) || result_save.Result_Data == 0)
            {
                return result_save;
            }

            // After a successful save, later saves count as updates and the menu is shown.
            Is_新增票 = false;
            foreach (var _item in MenubtnLists)
            {
                _item.Is_是否显示 = true;
            }

            // For a new ticket this object holds only the new ID, which is enough for later saves,
            // Delete_票 and reverse audit.
            if (this.piaoOutOrder == null)
            {
                this.piaoOutOrder = new PiaoOutOrder();
                this.piaoOutOrder.订单票ID = result_save.Result_Data;
            }

            return result_save;
        }

        /// <summary>
        /// 删除票
        /// </summary>
        /// <returns></returns>
        BizResult<bool> Delete_票()
        {
            // Only a ticket with a stored ID is deleted through the service; its busy state is
            // then cleared for this device.
            if (this.piaoOutOrder != null && this.piaoOutOrder.订单票ID != 0)
            {
                BizResult<bool> result = Biz_所有业务.libOut_订单.Delete_票(this.piaoOutOrder.订单票ID);

                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return new BizResult<bool>(false);
                }

                if (result.Result_Data == false)
                {
                    this.Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }

                //清空忙状态
                BizResult<bool> result_忙 = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.订单, global_Set.Instance.benJiHao, piaoOutOrder.订单票ID);
                if (!string.IsNullOrEmpty(result_忙.ErrorMessage))
                {
                    Toast(result_忙.ErrorMessage);
                    return new BizResult<bool>(false);
                }

                // 已删除的票关闭时不再自动保存
                this.Is草稿票 = false;
                return new BizResult<bool>(true);
            }
            else
            {
                // Nothing is stored yet, so there is nothing to delete and success is reported.
                return new BizResult<bool>(true);
            }
        }

        /// <summary>
        /// 刷新合计
        /// </summary>
        void refresh_合计()
        {
            // The totals are reset first, so a null OutZhangInfos shows zeros.
            this.品种数 = 0;
            this.金额 = 0;
            this.总数量 = 0;

            // 先算每行金额，合计才是新的
            if (OutZhangInfos != null)
            {
                foreach (var item in OutZhangInfos)
                {
                    // For example, 数量 3 and 售价 2.5 give a row 金额 of 7.5; 折扣 is not applied here.
                    item.金额 = item.数量 * item.售价;
                }
            }

            if (OutZhangInfos != null)
            {
                this.品种数 = OutZhangInfos.Count;
                // 品种数 is the row count, while the amount and quantity totals come from libOut_订单
                // helpers applied to a copy of the rows.
                this.金额 = Biz_所有业务.libOut_订单.get_总订单金额(new List<QueryZhangOutOrder>(OutZhangInfos));
                this.总数量 = Biz_所有业务.libOut_订单.get_总订单数量(new List<QueryZhangOutOrder>(OutZhangInfos));
            }
        }


        /// <summary>
        /// Picks the salesperson for the current customer: the employee whose name matches 默认业务员,
        /// or else the first employee, and the customer named 默认顾客 always gets the first. It does
        /// nothing when there is no customer or no salespeople are loaded.
        /// </summary>
        void SwitchCustomer()
        {
            if (Customer == null || Employes == null || Employes.Count == 0)
            {
                return;
            }

            Employee employee = Biz_所有业务.doc_员工.get_员工_By_姓名(Employes, Customer.默认业务员);
            if (employee == null || Customer.顾客名称.Equals("默认顾客"))
            {
                EmployeNow = Employes[0];
            }
            else
            {
                EmployeNow = employee;
            }
        }

        #endregion
    }
}

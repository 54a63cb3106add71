/*
 * Drives a Xamarin.Forms page for adding or editing one customer record. The page hands its title
 * bar to the view model, and the Entry's Completed event calls the pinyin-code command. On
 * opening, InitializeAsync fills the lookup lists (customer types, staff, asset accounts, areas)
 * and picks a first item in each. With no navigation data it sets up a blank record; with a
 * CustomerQuery it loads that customer and re-selects the matching list items. Save copies those
 * selections and flags back into `customer` before calling the business layer. MessagingCenter
 * carries the chosen category and list-refresh requests into the view model, and carries
 * "RefreshCustomer" out after a save or delete.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCustomerView : BaseContentPage
    {
        public EditCustomerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every time the BindingContext is set to an EditCustomerViewModel, it gets this page's
        /// TopTitleBtnView as its TitleView. SelectCustomersClass_Command later passes that view to
        /// the dialog service.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is EditCustomerViewModel vm)
                vm.TitleView = TopTitleBtnView;
        }

        // 填完名称时生成拼音码
        void Entry_顾客名称_Completed(object sender, EventArgs e)
        {
            ((EditCustomerViewModel)BindingContext).CreatePYM_Command.Execute(null);
        }
    }

    /// <summary>
    /// Each property below stores a backing field and raises OnPropertyChanged with a literal name.
    /// That string must stay equal to the property name, or XAML bindings stop updating. Each
    /// "_Now" property holds the selected item of the collection next to it. The bool flags mirror
    /// int 1/0 fields on `customer`.
    /// </summary>
    public class EditCustomerViewModel : ViewModelBase
    {
        CustomerTree _customerTree;
        /// <summary>
        /// Set from the "SelectCustomerClass" message or from a loaded customer. Save reads only
        /// its 分类编号.
        /// </summary>
        public CustomerTree customerTree
        {
            get { return _customerTree; }
            set
            {
                this._customerTree = value;
                this.OnPropertyChanged("customerTree");
            }
        }

        Customer_Save _customer;
        /// <summary>
        /// This object is the one bound to the form and sent to Save_顾客. When editing, fields are
        /// copied into it rather than swapping in the loaded object.
        /// </summary>
        public Customer_Save customer
        {
            get { return _customer; }
            set
            {
                this._customer = value;
                this.OnPropertyChanged("customer");
            }
        }

        ObservableCollection<CustomerType> _CustomerTypes;
        public ObservableCollection<CustomerType> CustomerTypes
        {
            get { return _CustomerTypes; }
            set
            {
                this._CustomerTypes = value;
                this.OnPropertyChanged("CustomerTypes");
            }
        }

        CustomerType _CustomerType_Now;
        public CustomerType CustomerType_Now
        {
            get { return _CustomerType_Now; }
            set
            {
                this._CustomerType_Now = value;
                this.OnPropertyChanged("CustomerType_Now");
            }
        }

        ObservableCollection<SmallItems> _SuoShuQuYus;
        public ObservableCollection<SmallItems> SuoShuQuYus
        {
            get { return _SuoShuQuYus; }
            set
            {
                this._SuoShuQuYus = value;
                this.OnPropertyChanged("SuoShuQuYus");
            }
        }

        SmallItems _SuoShuQuYus_Now;
        public SmallItems SuoShuQuYus_Now
        {
            get { return _SuoShuQuYus_Now; }
            set
            {
                this._SuoShuQuYus_Now = value;
                this.OnPropertyChanged("SuoShuQuYus_Now");
            }
        }

        ObservableCollection<FinanceZiChan> _Finances;
        public ObservableCollection<FinanceZiChan> Finances
        {
            get { return _Finances; }
            set
            {
                this._Finances = value;
                this.OnPropertyChanged("Finances");
            }
        }

        FinanceZiChan _Finances_Now;
        public FinanceZiChan Finance_Now
        {
            get { return _Finances_Now; }
            set
            {
                this._Finances_Now = value;
                this.OnPropertyChanged("Finance_Now");
            }
        }

        Employee _Employee_Now;
        public Employee Employee_Now
        {
            get { return _Employee_Now; }
            set
            {
                this._Employee_Now = value;
                this.OnPropertyChanged("Employee_Now");
            }
        }

        ObservableCollection<Employee> _Employees;
        public ObservableCollection<Employee> Employees
        {
            get { return _Employees; }
            set
            {
                this._Employees = value;
                this.OnPropertyChanged("Employees");
            }
        }

        //选择售价
        ObservableCollection<string> _价格选项;
        public ObservableCollection<string> 价格选项
        {
            get { return _价格选项; }
            set
            {
                this._价格选项 = value;
                this.OnPropertyChanged("价格选项");
            }
        }

        string _选中价格;
        /// <summary>
        /// Written straight into customer.选定价格 on save. It starts as the first entry of 价格选项.
        /// </summary>
        public string 选中价格
        {
            get { return _选中价格; }
            set
            {
                this._选中价格 = value;
                this.OnPropertyChanged("选中价格");
            }
        }

        bool _已停用;
        public bool 已停用
        {
            get { return _已停用; }
            set
            {
                this._已停用 = value;
                this.OnPropertyChanged("已停用");
            }
        }

        bool _是否正式会员;
        public bool 是否正式会员
        {
            get { return _是否正式会员; }
            set
            {
                this._是否正式会员 = value;
                this.OnPropertyChanged("是否正式会员");
            }
        }

        bool _是否允许欠款;
        public bool 是否允许欠款
        {
            get { return _是否允许欠款; }
            set
            {
                this._是否允许欠款 = value;
                this.OnPropertyChanged("是否允许欠款");
            }
        }

        bool _is是否新增;
        /// <summary>
        /// Set true only when InitializeAsync gets no navigation data.
        /// </summary>
        public bool is是否新增
        {
            get { return _is是否新增; }
            set
            {
                this._is是否新增 = value;
                this.OnPropertyChanged("is是否新增");
            }
        }

        bool _is允许编辑顾客类型;
        public bool is允许编辑顾客类型
        {
            get { return _is允许编辑顾客类型; }
            set
            {
                this._is允许编辑顾客类型 = value;
                this.OnPropertyChanged("is允许编辑顾客类型");
            }
        }

        bool _isZheKou;
        /// <summary>
        /// At most one of isZheKou and isXuanDing is true, depending on the global 售价方案 setting
        /// read in InitializeAsync.
        /// </summary>
        public bool isZheKou
        {
            get { return _isZheKou; }
            set
            {
                this._isZheKou = value;
                this.OnPropertyChanged("isZheKou");
            }
        }

        bool _isXuanDing;
        public bool isXuanDing
        {
            get { return _isXuanDing; }
            set
            {
                this._isXuanDing = value;
                this.OnPropertyChanged("isXuanDing");
            }
        }

        bool _is_Have小资料编辑权;
        public bool is_Have小资料编辑权
        {
            get { return _is_Have小资料编辑权; }
            set
            {
                this._is_Have小资料编辑权 = value;
                this.OnPropertyChanged("is_Have小资料编辑权");
            }
        }

        /// <summary>
        /// Each get builds a new Command. The chosen category does not come back from this call; it
        /// arrives later through the "SelectCustomerClass" subscription in do_注册消息, which sets
        /// customerTree.
        /// </summary>
        public ICommand SelectCustomersClass_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    Service_界面跳转.ShowDialog(base.TitleView, typeof(SelectCustomerClassViewModel), null, "选择顾客分类", false);
                });
            }
        }

        //编辑所属区域
        public ICommand EditGoods所属区域_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    await Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.城市区域, false, "编辑所属区域");
                });
            }
        }

        /// <summary>
        /// 创建拼音码
        /// </summary>
        public ICommand CreatePYM_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (string.IsNullOrEmpty(customer.顾客名称))
                    {
                        return;
                    }

                    customer.拼音码 = ToolHepler.Get_拼音码(customer.顾客名称);
                });
            }
        }

        //刷新所属区域列表
        public ICommand Refresh所属区域_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // The selection is remembered before the list is cleared, so it can be matched
                    // again by 名称 afterwards. On a query error the list stays empty and the method
                    // returns after a toast.
                    var Old = SuoShuQuYus_Now;
                    SuoShuQuYus.Clear();
                    var _result = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.城市区域, "");
                    if (!string.IsNullOrEmpty(_result.ErrorMessage))
                    {
                        base.Toast(_result.ErrorMessage);
                        return;
                    }

                    ToolHepler.AddRange(SuoShuQuYus, _result.Result_Data);
                    if (Old != null)
                    {
                        // The loop does not break, so if two areas share a name, the last one
                        // wins. If nothing matches, SuoShuQuYus_Now keeps the old object.
                        for (int i = 0; i < SuoShuQuYus.Count; i++)
                        {
                            if (SuoShuQuYus[i].名称.Equals(Old.名称))
                            {
                                SuoShuQuYus_Now = SuoShuQuYus[i];
                            }
                        }
                    }
                });
            }
        }

        //刷新顾客类型列表
        public ICommand RefreshCustomerType_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Matching is by 顾客类型ID rather than by object reference, because the refreshed
                    // list holds new instances.
                    var Old = CustomerType_Now;
                    CustomerTypes.Clear();
                    var _result = Biz_所有业务.doc_顾客.Query_CustomerType("");
                    if (!string.IsNullOrEmpty(_result.ErrorMessage))
                    {
                        base.Toast(_result.ErrorMessage);
                        return;
                    }
                    // Types are added and cached only when at least one is returned. With none,
                    // the list stays cleared and the previous selection cannot be matched
                    // below.
                    if (_result.Result_Data != null && _result.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange(CustomerTypes, _result.Result_Data);
                        // The shared cache now refers to this same collection instance, not a
                        // copy. Later changes to CustomerTypes, including the Clear at the start
                        // of the next refresh, are seen through Biz_缓存资料.customerTypeList too.
                        Biz_缓存资料.customerTypeList = CustomerTypes;
                        // The first type is selected by default. The loop below replaces it when
                        // the old selection's ID is still present.
                        CustomerType_Now = CustomerTypes[0];
                    }
                    if (Old != null)
                    {
                        for (int i = 0; i < CustomerTypes.Count; i++)
                        {
                            if (CustomerTypes[i].顾客类型ID.Equals(Old.顾客类型ID))
                            {
                                CustomerType_Now = CustomerTypes[i];
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 保存顾客信息
        /// </summary>
        public ICommand SaveCustomer_Command
        {
            get
            {
                // Validation runs first: no customer object, or an empty name, stops with a toast
                // before anything is written.
                return new Command(async obj =>
                {
                    if (customer == null)
                    {
                        Toast("顾客没有初始化,请重新打开窗口");
                        return;
                    }
                    if (string.IsNullOrEmpty(customer.顾客名称))
                    {
                        Toast("请输入顾客名称");
                        return;
                    }
                    // This fills the pinyin code only when the user left it blank, so a hand-typed
                    // code is kept.
                    if (string.IsNullOrEmpty(customer.拼音码))
                    {
                        customer.拼音码 = ToolHepler.Get_拼音码(customer.顾客名称);
                    }

                    // A missing selection is saved as ID 0 for type, salesperson and asset
                    // account. The area is only overwritten when one is selected, so otherwise the
                    // loaded 所属区域 stays.
                    customer.顾客类型ID = CustomerType_Now == null ? 0 : CustomerType_Now.顾客类型ID;
                    customer.默认业务员ID = Employee_Now == null ? 0 : Employee_Now.员工ID;
                    customer.默认资产分类ID = Finance_Now == null ? 0 : Finance_Now.资产分类ID;
                    if (SuoShuQuYus_Now != null)
                    {
                        customer.所属区域 = SuoShuQuYus_Now.名称;
                    }


                    // Page bools become ints for the record, e.g. 已停用 true gives customer.已停用 = 1,
                    // and false gives 0.
                    customer.已停用 = 已停用 == true ? 1 : 0;
                    customer.是否允许欠款 = 是否允许欠款 == true ? 1 : 0;
                    customer.是否正式会员 = 是否正式会员 == true ? 1 : 0;
                    customer.选定价格 = 选中价格;

                    if (customerTree != null)
                    {
                        customer.分类编号 = customerTree.分类编号;
                    }

                    // Failure has two forms. A non-empty ErrorMessage is shown as is; a false
                    // Result_Data gets a generic toast. Either way the window stays open for
                    // correction.
                    var r = Biz_所有业务.doc_顾客.Save_顾客(customer);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        base.Toast(r.ErrorMessage);
                        return;
                    }
                    if (!r.Result_Data)
                    {
                        Toast("保存顾客失败");
                        return;
                    }

                    // Sent only after a successful save and before the window closes. Subscribers
                    // to "RefreshCustomer" can reload their customer lists.
                    MessagingCenter.Send(this, "RefreshCustomer");

                    this.SetReturnValue(false);
                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public ICommand DeleteCustomer_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // The confirmation runs first, including when the action-sheet path triggers
                    // this command.
                    if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }

                    // A customer with 顾客ID 0 has never been saved, so nothing is deleted and the
                    // window just closes. Only an ErrorMessage from Delete_顾客 keeps the window
                    // open.
                    if (customer != null && customer.顾客ID != 0)
                    {
                        var r = Biz_所有业务.doc_顾客.Delete_顾客(customer.顾客ID);
                        if (!string.IsNullOrEmpty(r.ErrorMessage))
                        {
                            Toast(r.ErrorMessage);
                            return;
                        }
                        Toast("删除成功!");

                        MessagingCenter.Send(this, "RefreshCustomer");
                    }

                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        //编辑顾客类型
        public ICommand EditCustomerType_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    await Service_界面跳转.ShowWindows(typeof(CustomerTypeViewModel), null, false, "顾客类型设置");
                });
            }
        }

        /// <summary>
        /// Steps run in order, and each failed query returns early after a toast. That skips every
        /// later list, the customer setup and the edit load, so `customer` can stay null;
        /// SaveCustomer_Command guards against that case.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // The delete button is added first. The new-customer branch below hides it again.
            base.MenubtnLists.Add(new Frame.Menubtn("whitedelete.png", true, this.DeleteCustomer_Command));

            isZheKou = false;
            isXuanDing = false;
            // Example: with 售价方案 "折扣计算", isZheKou becomes true and isXuanDing stays false. Any
            // other value leaves both false.
            if (global_Set.Instance.seriviceGlobalSet.售价方案 == "选定价格")
            {
                isXuanDing = true;
            }
            else if (global_Set.Instance.seriviceGlobalSet.售价方案 == "折扣计算")
            {
                isZheKou = true;
            }

            is允许编辑顾客类型 = Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客类型();
            // Subscriptions are registered here, before the lists exist. OnEvent_关闭页 removes the
            // RefreshCustomerType one.
            do_注册消息();

            is_Have小资料编辑权 = Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料();

            // The cached types are copied into an array first, so this page's collection starts as
            // a separate instance from the cache.
            CustomerType[] _types = new CustomerType[Biz_缓存资料.customerTypeList.Count];
            Biz_缓存资料.customerTypeList.CopyTo(_types, 0);
            CustomerTypes = new ObservableCollection<CustomerType>();
            ToolHepler.AddRange(CustomerTypes, _types);

            //售价选项
            价格选项 = new ObservableCollection<string>(global_Set.Instance.shouJiaXuanXiang);
            // Indexing [0] needs global_Set.Instance.shouJiaXuanXiang to have at least one entry,
            // or this throws.
            选中价格 = 价格选项[0];

            var _员工 = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员);
            if (!string.IsNullOrEmpty(_员工.ErrorMessage))
            {
                base.Toast(_员工.ErrorMessage);
                return;
            }
            if (_员工.Result_Data != null)
            {
                // The first salesperson, asset account and area become the defaults. In edit mode
                // they are replaced by the customer's stored IDs further down.
                Employees = new ObservableCollection<Employee>(_员工.Result_Data);
                if (Employees != null && Employees.Count != 0)
                {
                    Employee_Now = Employees[0];
                }
            }

            var _finance = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产账户, 0);
            if (!string.IsNullOrEmpty(_finance.ErrorMessage))
            {
                base.Toast(_finance.ErrorMessage);
                return;
            }
            if (_finance.Result_Data != null)
            {
                Finances = new ObservableCollection<FinanceZiChan>(_finance.Result_Data);
                if (Finances != null && Finances.Count != 0)
                {
                    Finance_Now = Finances[0];
                }
            }


            var _所属区域 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.城市区域, "");
            if (!string.IsNullOrEmpty(_所属区域.ErrorMessage))
            {
                base.Toast(_所属区域.ErrorMessage);
                return;
            }
            if (_所属区域.Result_Data != null)
            {
                SuoShuQuYus = new ObservableCollection<SmallItems>(_所属区域.Result_Data);
                if (SuoShuQuYus != null && SuoShuQuYus.Count != 0)
                {
                    SuoShuQuYus_Now = SuoShuQuYus[0];
                }
            }

            // A customer object that is already set is kept. Otherwise a blank one is created with
            // today's date, without the time, as 开户日期.
            if (customer == null)
            {
                customer = new Customer_Save();
                customer.开户日期 = System.DateTime.Now.Date;
            }

            //新增
            if (navigationData == null)
            {
                is是否新增 = true;

                foreach (var item in MenubtnLists)
                {
                    item.Is_是否显示 = false;
                }

                MessagingCenter.Send(this, "focusCustomerName");
            }

            //修改
            if (navigationData != null && navigationData.GetType() == typeof(CustomerQuery))
            {
                CustomerQuery _CustomerQuery = (CustomerQuery)navigationData;
                var _result = Biz_所有业务.doc_顾客.Query_顾客(_CustomerQuery.顾客ID);
                if (!string.IsNullOrEmpty(_result.ErrorMessage))
                {
                    base.Toast(_result.ErrorMessage);
                    return;
                }

                if (_result.Result_Data == null)
                {
                    base.Toast("没有查询到顾客信息");
                    return;
                }

                // Fields are copied into the existing bound `customer` one by one. A field left
                // out here keeps its blank default and is saved that way.
                var SomeCustomer = _result.Result_Data.customer;
                customer.顾客ID = SomeCustomer.顾客ID;
                customer.顾客名称 = SomeCustomer.顾客名称;
                customer.条码 = SomeCustomer.条码;
                customer.证件号码 = SomeCustomer.证件号码;
                customer.顾客类型ID = SomeCustomer.顾客类型ID;
                customer.所属区域 = SomeCustomer.所属区域;
                customer.开户日期 = SomeCustomer.开户日期;
                customer.拼音码 = SomeCustomer.拼音码;
                customer.联系电话 = SomeCustomer.联系电话;
                customer.顾客地址 = SomeCustomer.顾客地址;
                customer.期初应收额 = SomeCustomer.期初应收额;
                customer.顾客备注 = SomeCustomer.顾客备注;
                customer.期初预收额 = SomeCustomer.期初预收额;
                customer.是否正式会员 = SomeCustomer.是否正式会员;
                customer.是否允许欠款 = SomeCustomer.是否允许欠款;
                customer.已停用 = SomeCustomer.已停用;
                customer.顾客备注 = SomeCustomer.顾客备注;
                customer.生日 = SomeCustomer.生日;
                customer.选定价格 = SomeCustomer.选定价格;

                customer.默认资产分类ID = SomeCustomer.默认资产分类ID;
                customer.默认业务员ID = SomeCustomer.默认业务员ID;

                customer.传真号 = SomeCustomer.传真号;
                customer.Email = SomeCustomer.Email;
                customer.QQ = SomeCustomer.QQ;
                customer.联系人 = SomeCustomer.联系人;
                customer.联系方式2 = SomeCustomer.联系方式2;
                customer.欠款限额 = SomeCustomer.欠款限额;
                // The stored IDs are turned back into objects from the lists loaded above. The two
                // lookup helpers do that for the account and the staff member.
                Finance_Now = Biz_所有业务.finance_资金管理.GetFinanceZiChan(Finances, customer.默认资产分类ID);
                Employee_Now = Biz_所有业务.doc_员工.Query_员工(Employees, customer.默认业务员ID);

                选中价格 = SomeCustomer.选定价格;
                // Stored int flags become page bools: only 1 counts as true, so 0 or any other
                // value gives false.
                已停用 = customer.已停用 == 1 ? true : false;
                是否允许欠款 = customer.是否允许欠款 == 1 ? true : false;
                是否正式会员 = customer.是否正式会员 == 1 ? true : false;

                // Type and area are matched against the current lists, and the customer's category
                // tree comes from the query result. Save then copies the selections back in the
                // reverse direction.
                Business.CustomerType _ct = Biz_所有业务.doc_顾客.Query_顾客分类(CustomerTypes, customer.顾客类型ID);
                CustomerType_Now = _ct;
                customerTree = _result.Result_Data.CustomerTree;

                Business.SmallItems _xq = Biz_所有业务.doc_小资料.Query_小资料(SuoShuQuYus, customer.所属区域);
                SuoShuQuYus_Now = _xq;

            }
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // Offers a single "删除" action. It runs DeleteCustomer_Command, which still asks for
            // confirmation.
            Service_对话框.ActionSheet(this.GetType(), "", new Acr.UserDialogs.ActionSheetOption("删除", async () =>
            {
                DeleteCustomer_Command.Execute(null);
            }));
        }

        /// <summary>
        /// Removes the "RefreshCustomerType" subscription registered in do_注册消息, keyed on this
        /// instance.
        /// </summary>
        void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType");
        }

        /// <summary>
        /// Each subscription is keyed on this view model, so the callbacks update this page's
        /// state. Area changes from EditSmallItemViewModel rerun the area refresh, and type changes
        /// rerun the type refresh. Those refreshes keep the current selection by matching name or
        /// ID.
        /// </summary>
        void do_注册消息()
        {
            MessagingCenter.Subscribe<SelectCustomerClassViewModel, CustomerTree>(this, "SelectCustomerClass", async (sender, arg) =>
            {
                customerTree = arg;
            });

            //刷新顾客类型
            MessagingCenter.Subscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType", async (sender) =>
            {
                RefreshCustomerType_Command.Execute(null);
            });

            //刷新所属区域
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", async (sender) =>
            {
                Refresh所属区域_Command.Execute(null);
            });

            //刷新所属区域
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", async (sender) =>
            {
                Refresh所属区域_Command.Execute(null);
            });
        }

        /// <summary>
        /// The subscription is removed before returning true.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return true;
        }
    }
}

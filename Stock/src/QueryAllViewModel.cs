/*
 * View model for a combined search screen that lists goods, customers, suppliers or menu functions
 * matching a keyword, according to queryAllType. Each bound property raises a change notification.
 * The three list refresh commands fill their result collections page by page, and they share the
 * single 页号 page counter and the 搜索关键字 keyword. Selecting a result opens the matching edit screen
 * through Service_界面跳转. InitializeAsync subscribes to refresh messages from the edit view models,
 * and OnEvent_关闭页 removes those subscriptions when the page closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Frame;
using Business;
using Xamarin.Forms;

namespace Stock
{
    public  class QueryAllViewModel : ViewModelBase
    {
        /// <summary>
        /// Next page to request, shared by all three refresh commands. It is set to 1 on a fresh
        /// load, advanced after each non-empty page, and set to 0 when the search type switches.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get { return this._页号; }
            set
            {
                this._页号 = value;
                this.OnPropertyChanged("页号");
            }
        }
        /// <summary>
        /// Current search category. SwitchType_Command changes it, and its ToString text builds the
        /// Placeholder.
        /// </summary>
        private QueryAllType _queryAllType;
        public QueryAllType queryAllType
        {
            get { return this._queryAllType; }
            set
            {
                this._queryAllType = value;
                this.OnPropertyChanged("queryAllType");
            }
        }
        /// <summary>
        /// Goods results accumulated across pages. A fresh load replaces the whole collection, so
        /// the setter's notification rebinds the list rather than clearing it item by item.
        /// </summary>
        private ObservableCollection<GoodsQuery> _GoodsQueries;
        public ObservableCollection<GoodsQuery> GoodsQueries
        {
            get { return this._GoodsQueries; }
            set
            {
                this._GoodsQueries = value;
                this.OnPropertyChanged("GoodsQueries");
            }
        }
        private ObservableCollection<CustomerQuery> _CustomersQueries;
        public ObservableCollection<CustomerQuery> CustomersQueries
        {
            get { return this._CustomersQueries; }
            set
            {
                this._CustomersQueries = value;
                this.OnPropertyChanged("CustomersQueries");
            }
        }
        private ObservableCollection<SupplierChoose> _Suppliers;
        public ObservableCollection<SupplierChoose> Suppliers
        {
            get { return this._Suppliers; }
            set
            {
                this._Suppliers = value;
                this.OnPropertyChanged("Suppliers");
            }
        }
        /// <summary>
        /// Permitted menu functions whose title matches the keyword. Refresh功能_Command clears this
        /// collection and refills it in place.
        /// </summary>
        private ObservableCollection<MenuButtonRight> _MenuButtons;
        public ObservableCollection<MenuButtonRight> MenuButtons
        {
            get { return this._MenuButtons; }
            set
            {
                this._MenuButtons = value;
                this.OnPropertyChanged("MenuButtons");
            }
        }
        private string _Placeholder;
        public string Placeholder
        {
            get { return this._Placeholder; }
            set
            {
                this._Placeholder = value;
                this.OnPropertyChanged("Placeholder");
            }
        }
        /// <summary>
        /// Keyword passed to every query and matched against menu titles. It is cleared when the
        /// search type switches.
        /// </summary>
        private string _搜索关键字;
        public string 搜索关键字
        {
            get { return this._搜索关键字; }
            set
            {
                this._搜索关键字 = value;
                this.OnPropertyChanged("搜索关键字");
            }
        }

        #region 刷新功能 command

        /// <summary>
        /// 刷新功能 command
        /// </summary>

        public ICommand Refresh功能_Command
        {
            get
            {
                // Rebuilds MenuButtons from the menu entries the operator has rights to. An entry
                // is added only if it is a menu entry and its title equals or contains the
                // keyword. Because string.Contains with an empty keyword is true for any title, an
                // empty keyword lists every permitted menu.
                return new Command<object>(async (obj) =>
                {

                    if (MenuButtons == null)
                    {
                        MenuButtons = new ObservableCollection<MenuButtonRight>();
                    }
                    MenuButtons.Clear();
                    var buttons = Biz_所有业务.sys_操作员.Get_操作员已有权限(MenuButton_菜单或业务.菜单);
                    foreach (var item in buttons)
                    {
                        // These two titles are skipped on iOS before any keyword matching.
                        if (item.Title.Equals("购买软件") || item.Title.Equals("打印设置"))
                        {
                            if (Device.RuntimePlatform == "iOS")
                            {
                                continue;
                            }
                        }

                        if (item.Title.Equals(搜索关键字))
                        {
                            if (item.MenuButton_菜单或业务 == MenuButton_菜单或业务.菜单)
                                MenuButtons.Add(item);
                        }

                        else if (item.Title.Contains(搜索关键字))
                        {
                            if (item.MenuButton_菜单或业务 == MenuButton_菜单或业务.菜单)
                                MenuButtons.Add(item);
                        }
                    }
                });

            }
        }
        #endregion

        #region 刷新商品 command

        /// <summary>
        /// 刷新商品 command
        /// </summary>
        public ICommand Refresh商品_Command
        {
            get
            {
                // Loads one page of goods for the keyword. A false argument restarts at page 1
                // with a new empty collection; true requests the page held in 页号 and appends it.
                // Without the goods-data menu right, a toast is shown and nothing changes.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_商品资料())
                    {
                        Toast("没有商品资料的操作员权限！");
                        return;
                    }

                    if (!is追加数据)
                    {
                        this.页号 = 1;
                        GoodsQueries = new ObservableCollection<GoodsQuery>();
                    }

                    // If only the first page has been loaded and it held fewer than 页长 rows, there
                    // is nothing more to fetch. Example: with 页长 = 20 and a first page of 13 rows,
                    // 页号 is now 2 and 13 < 20, so an append returns here without querying.
                    if (this.页号 == 2 && GoodsQueries != null && GoodsQueries.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    var pageIndex = this.页号;

                    var result = Biz_所有业务.doc_商品.Query_商品资料(this.搜索关键字, GoodsState.Normal, pageIndex, global_Set.Instance.页长, "", "");
                    if (GoodsQueries == null)
                    {
                        GoodsQueries = new ObservableCollection<GoodsQuery>();
                    }
                    // 页号 advances only when a non-empty page arrives. After an empty page the
                    // counter stays put, and the next append requests the same page again.
                    if (result.Result_Data != null)
                    {
                        if (result.Result_Data.Count != 0)
                        {
                            this.GoodsQueries.AddRange(result.Result_Data);
                            ++页号;
                        }
                    }

                });

            }
        }
        #endregion

        #region 刷新顾客 command

        /// <summary>
        /// 刷新顾客 command
        /// </summary>

        public ICommand Refresh顾客_Command
        {
            get
            {
                // Uses the same paging scheme as Refresh商品_Command over CustomersQueries. In
                // addition, a non-empty ErrorMessage from the query is shown as a toast and stops
                // before anything is added.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客())
                    {
                        Toast("没有顾客资料的操作员权限！");
                        return;
                    }

                    if (!is追加数据)
                    {
                        this.页号 = 1;
                        CustomersQueries = new ObservableCollection<CustomerQuery>();
                    }

                    if (this.页号 == 2 && CustomersQueries != null && CustomersQueries.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    var pageIndex = this.页号;

                    var result = Biz_所有业务.doc_顾客.Query_顾客查询(搜索关键字, pageIndex, global_Set.Instance.页长, false, "", false, 0, "", 0d, 0d);

                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (CustomersQueries == null)
                    {
                        CustomersQueries = new ObservableCollection<CustomerQuery>();
                    }
                    if (result.Result_Data != null)
                    {
                        if (result.Result_Data.Count != 0)
                        {
                            this.CustomersQueries.AddRange(result.Result_Data);
                            ++页号;
                        }
                    }
                });

            }
        }
        #endregion

        #region  刷新供应商command

        /// <summary>
        ///  刷新供应商command
        /// </summary>

        public ICommand Refresh供应商_Command
        {
            get
            {
                // Uses the same paging scheme for suppliers, and a fresh load replaces the
                // collection before resetting 页号. This command does not create Suppliers when it
                // is null, so an append relies on InitializeAsync or an earlier fresh load having
                // set it.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_供应商())
                    {
                        Toast("没有供应商资料的操作员权限！");
                        return;
                    }

                    if (!is追加数据)
                    {
                        Suppliers = new ObservableCollection<SupplierChoose>();
                        this.页号 = 1;
                    }

                    if (this.页号 == 2 && Suppliers != null && Suppliers.Count < global_Set.Instance.页长)
                    {
                        return;
                    }
                    var pageIndex = this.页号;
                    var result = Biz_所有业务.doc_供应商.供应商管理查询(搜索关键字, pageIndex, "");
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data != null)
                    {
                        if (result.Result_Data.Count != 0)
                        {
                            this.Suppliers.AddRange(result.Result_Data);
                            ++页号;
                        }
                    }


                });
            }
        }
        #endregion

        #region 搜索的结果商品选择command

        /// <summary>
        /// 搜索的结果商品选择command
        /// </summary>
        public ICommand Select商品_Command
        {
            get
            {
                // Opens the goods editor for a tapped result. The full goods record is fetched by
                // the row's 商品ID, and that record is passed to EditGoodsViewModel. A query error
                // is shown as a toast instead, and a null argument does nothing.
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }
                    GoodsQuery goodsQuery = obj as GoodsQuery;
                    var result = Biz_所有业务.doc_商品.Query_商品资料(goodsQuery.商品ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result != null && result.Result_Data != null)
                    {
                        await Service_界面跳转.ShowWindows(typeof(EditGoodsViewModel), result.Result_Data,false, "商品编辑");
                    }

                });
            }
        }
        #endregion

        #region 搜索的顾客选择command

        /// <summary>
        /// 搜索的顾客选择command
        /// </summary>

        public ICommand Select顾客_Command
        {
            get
            {
                // Opens the customer editor with the tapped CustomerQuery row itself as navigation
                // data. The cast throws if the argument is of another type.
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }
                    await Service_界面跳转.ShowWindows(typeof(EditCustomerViewModel), (CustomerQuery)obj,false,"顾客编辑");
                });
            }
        }
        #endregion

        #region  搜索的供应商选择command

        /// <summary>
        ///  搜索的供应商选择command
        /// </summary>

        public ICommand Select供应商_Command
        {
            get
            {
                // Opens the supplier editor, passing only the tapped row's 供应商ID.
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }
                    await Service_界面跳转.ShowWindows(typeof(EditSupplierViewModel), ((SupplierChoose)obj).供应商ID,false,"供应商编辑");
                });

            }
        }
        #endregion

        #region 点击功能command

        /// <summary>
        /// 点击功能command
        /// </summary>

        public ICommand Select功能_Command
        {
            get
            {
                // Opens the function behind a tapped menu entry. Its ViewModel string is resolved
                // with Type.GetType, and the resolved type is shown with no navigation data under
                // the entry's title. If the name does not resolve, a toast reports that the
                // function is not yet implemented.
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }

                    MenuButtonRight _功能 = obj as MenuButtonRight;
                    var type = Type.GetType(_功能.ViewModel);
                    if (type != null)
                    {
                        await Service_界面跳转.ShowWindows(type, null, false, _功能.Title);
                    }
                    else
                    {
                        Toast("暂时未实现" + _功能.Title + "功能");
                    }
                });
            }
        }
        #endregion

        #region 切换搜索类型command

        /// <summary>
        /// 切换搜索类型command
        /// </summary>

        public ICommand SwitchType_Command
        {
            get
            {
                // Switches the search category. Choosing the current category does nothing.
                // Otherwise the keyword is cleared, the placeholder is rebuilt from the new
                // category's name, and 页号 is set to 0, while the result collections are left as
                // they are.
                return new Command<QueryAllType>(async (obj) =>
                {
                    if (queryAllType == obj)
                    {
                        return;
                    }
                    this.queryAllType = obj;
                    this.搜索关键字 = "";
                    this.Placeholder = "请输入要搜索的" + this.queryAllType.ToString();
                    this.页号 = 0;
                });
            }
        }
        #endregion


        /// <summary>
        /// Registers the refresh messages first. It then starts on the goods category at page 1,
        /// with empty result collections so that the append paths and the bindings have non-null
        /// lists.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            this.do_注册消息();
            页号 = 1;
            queryAllType = QueryAllType.商品;
            this.Placeholder = "请输入要搜索的" + this.queryAllType.ToString();
            GoodsQueries = new ObservableCollection<GoodsQuery>();
            CustomersQueries = new ObservableCollection<CustomerQuery>();
            Suppliers = new ObservableCollection<SupplierChoose>();
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public  void do_注册消息()
        {
            // Each message triggers a fresh, non-append reload of its own list. The subscriber is
            // this instance, and do_注销消息 removes these subscriptions when the page closes.
            MessagingCenter.Subscribe<EditGoodsViewModel>(this, "RefreshGoods", async (sender) =>
            {
                this.Refresh商品_Command.Execute(false);
            });

            MessagingCenter.Subscribe<EditCustomerViewModel>(this, "RefreshCustomer", async (sender) =>
            {
                this.Refresh顾客_Command.Execute(false);
            });

            MessagingCenter.Subscribe<EditSupplierViewModel>(this, "RefreshSupplierList", async (sender) =>
            {
                this.Refresh供应商_Command.Execute(false);
            });
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Unsubscribes before the base close logic runs, so later edit messages no longer
            // reach this view model.
            this.do_注销消息();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// 注销消息
        /// </summary>
        public void do_注销消息()
        {
            // The sender types and message names must match those in do_注册消息 for these
            // subscriptions to be removed.
            MessagingCenter.Unsubscribe<EditGoodsViewModel>(this, "RefreshGoods");
            MessagingCenter.Unsubscribe<EditCustomerViewModel>(this, "RefreshCustomer");
            MessagingCenter.Unsubscribe<EditSupplierViewModel>(this, "RefreshSupplierList");
        }
    }


}

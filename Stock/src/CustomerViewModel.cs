/*
 * Drives a customer list page that loads customers page by page, filtered by keyword,
 * receivable/prepaid relation, customer type and area, and lets the user choose which columns
 * show. InitializeAsync sets up the column names, fills the type and area pickers with an "all"
 * entry plus the queried items, subscribes to messages, then queues the first page load on the UI
 * thread. RefreshCustomers_Command either restarts at page 1 with a new collection or appends the
 * next page. The add and edit windows, the RefreshCustomer message and the column-selection
 * message all trigger a reload from page 1. OnEvent_关闭页 removes the subscriptions.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using Business;
using System.Reflection;

using Frame;
using Xamarin.Forms;
using System.Linq;

namespace Stock
{
    public class CustomerViewModel : ListViewModelBase
    {
        #region Command

        /// <summary>
        /// 点击刷新按钮
        /// </summary>
        public ICommand RefreshCustomers_Command { get { return new Command<bool>(async (is追加数据) => {
            // false means start over from page 1 with an empty collection; true appends the page
            // in 页号. For example, after pages 1 and 2 have loaded, 页号 is 3, so Execute(true)
            // queries page 3.
            if (is追加数据 == false)
            {
                this.页号 =  1;
                this.CustomersQueries = new ObservableCollection<CustomerQuery>();

            }
            var p页号 = this.页号;
            // The filter setters drop nulls, so these fallbacks are set straight away to avoid
            // reading 顾客类型ID or 名称 from null below.
            if (this.顾客类型_Now == null)
            {
                this.顾客类型_Now = new CustomerType();
            }
            if (this.所属区域_Now == null)
            {
                this.所属区域_Now = new SmallItems();
            }

            // A first page shorter than 页长 means there is nothing more to fetch. For example, with
            // 页长 20 and 13 rows on page 1, 页号 is 2 and the count is 13, so no query runs.
            if (页号 == 2 && CustomersQueries != null && CustomersQueries.Count < global_Set.Instance.页长)
            {
                return;
            }
            // The keyword, page, page length and the selected relation, type ID and area name come
            // from this view model. The literal flags and zeros are passed unchanged.
            var rt = Biz_所有业务.doc_顾客.Query_顾客查询(this.搜索关键词, p页号, global_Set.Instance.页长, false, this.应收预收关系_Now, true, this.顾客类型_Now.顾客类型ID, this.所属区域_Now.名称, 0, 0);
            // On error a toast is shown and both 页号 and the list are left as they were.
            if (!string.IsNullOrEmpty(rt.ErrorMessage))
            {
                this.Toast(rt.ErrorMessage);
                return;
            }
           
            // The error return above can leave the collection null.
            if (this.CustomersQueries == null)
            {
                this.CustomersQueries = new ObservableCollection<CustomerQuery>();
            }
            // 页号 advances only when rows arrive. An empty page marks the list as fully loaded.
            if (rt.Result_Data != null && rt.Result_Data.Count != 0)
            {
                this.CustomersQueries.AddRange(rt.Result_Data);
                this.页号 = this.页号 + 1;
                this.IsLoadAll = false;
            }
            else
                this.IsLoadAll = true;

        }); } }

        /// <summary>
        /// 打开列表，可设置显示的列
        /// ps:约定info为以前已选择的列名称
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command => new Command<object>( async (object info) => {
             
            // The selection is re-read from settings stored under this type's full name. Passing
            // GetType() lets the SelectDgvColumn handler ignore dialogs opened by other view
            // models.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
       });
        /// <summary>
        /// 播放声音（测试）
        /// </summary>
        public ICommand PlayVoice_Command => new Command<object>(async (object info)=> {
            var assembly = typeof(App).GetTypeInfo().Assembly;
            // The sound file is an embedded resource in the assembly that contains App.
            Service_音频.Play_StreamVoice(assembly.GetManifestResourceStream($"Stock.Resources.testvoice.mp3"));
        });
        /// <summary>
        /// 打开页面查询顾客
        /// </summary>
        public ICommand SearchCustomer_Command => new Command<object>(async (object info) => {
            MessagingCenter.Send<CustomerViewModel>(this, "CustomerSearch");
        });
        /// <summary>
        /// 编辑基础资料顾客数据
        /// ps:约定info为基础资料顾客编号
        /// </summary>
        public ICommand EditCustomer_Command => new Command<object>(async (object obj) => {
            // The window's close event is hooked only after ShowWindows returns. Closing it
            // reloads the list from page 1.
            var res = await Service_界面跳转.ShowWindows(typeof(EditCustomerViewModel), obj, false, "编辑顾客");
            res.Event_CloseWindow += Event_EditrefreshCustomer;
        });
        /// <summary>
        /// 添加基础资料顾客数据
        /// </summary>
        public ICommand AddCustomer_Command => new Command<object>(async (object obj) => {
            var res = await Service_界面跳转.ShowWindows(typeof(EditCustomerViewModel), null, false, "编辑顾客");
            res.Event_CloseWindow += Event_refreshCustomer;
        });
        /// <summary>
        /// 刷新顾客
        /// </summary>
        /// <param name="obj"></param>
        private void Event_refreshCustomer(object obj)
        {
            obj?.ToString();
            // false resets to page 1, so a newly added customer appears in a fresh list.
            RefreshCustomers_Command.Execute(false);
        }
        /// <summary>
        /// 刷新编辑后的顾客
        /// </summary>
        /// <param name="obj"></param>
        private void Event_EditrefreshCustomer(object obj)
        {
            obj?.ToString();
            RefreshCustomers_Command.Execute(false);
        }

        #endregion
        #region 属性

        private int _页号;
        /// <summary>
        /// Holds the next page to request. RefreshCustomers_Command advances it after each
        /// non-empty page.
        /// </summary>
        public int 页号
        {
            get => _页号;
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }
        private string _搜索关键词;
        public string 搜索关键词
        {
            get => _搜索关键词;
            set
            {
                _搜索关键词 = value;
                OnPropertyChanged("搜索关键词");
            }
        }
        /// <summary>
        /// 是否加载全部数据
        /// </summary>
        private bool _IsLoadAll;
        /// <summary>
        /// Set to true when a query returns no rows. It is not set by the early return for a short
        /// first page.
        /// </summary>
        public bool IsLoadAll
        {
            get => _IsLoadAll;
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll");
            }
        }
        /// <summary>
        /// 属性
        /// </summary>
        private ObservableCollection<CustomerQuery> _customersQueries;
        public ObservableCollection<CustomerQuery> CustomersQueries
        {
            get => _customersQueries;
            set
            {
                _customersQueries = value;
                OnPropertyChanged("CustomersQueries");
            }
        }
        #region 条件
        /// <summary>
        /// 应收预收关系
        /// </summary>
        private ObservableCollection<String> _应收预收关系s;
        public ObservableCollection<String> 应收预收关系
        {
            get => _应收预收关系s;
            set
            {
                _应收预收关系s = value;
                OnPropertyChanged("应收预收关系");
            }
        }
        private string _应收预收关系_Now;
        /// <summary>
        /// Null assignments are ignored, so the previous selection stays in place.
        /// </summary>
        public string 应收预收关系_Now
        {
            get => _应收预收关系_Now;
            set
            {
                if (value == null)
                {
                    return;
                }
                _应收预收关系_Now = value;
                OnPropertyChanged("应收预收关系_Now");
            }
        }
        /// <summary>
        /// 所属区域
        /// </summary>
        private ObservableCollection<SmallItems> _所属区域s;
        public ObservableCollection<SmallItems> 所属区域s
        {
            get => _所属区域s;
            set
            {
                _所属区域s = value;
                OnPropertyChanged("所属区域s");
            }
        }
        private SmallItems _所属区域_Now;
        /// <summary>
        /// Null assignments are ignored, so the query always has an area object to read 名称 from.
        /// </summary>
        public SmallItems 所属区域_Now
        {
            get => _所属区域_Now;
            set
            {
                if (value == null)
                {
                    return;
                }
                _所属区域_Now = value;
                OnPropertyChanged("所属区域_Now");
            }
        }
        /// <summary>
        /// 顾客类型
        /// </summary>
        private ObservableCollection<CustomerType> _顾客类型s;
        public ObservableCollection<CustomerType> 顾客类型s
        {
            get => _顾客类型s;
            set
            {
                _顾客类型s = value;
                OnPropertyChanged("顾客类型s");
            }
        }
        private CustomerType _顾客类型_Now;
        /// <summary>
        /// Null assignments are ignored, which keeps 顾客类型ID readable in the query.
        /// </summary>
        public CustomerType 顾客类型_Now
        {
            get => _顾客类型_Now;
            set
            {
                if (value == null)
                {
                    return;
                }
                _顾客类型_Now = value;
                OnPropertyChanged("顾客类型_Now");
            }
        }

        #endregion
        /// <summary>
        /// Both properties are static, so every CustomerViewModel shares them. They hold
        /// comma-separated column names.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";
        #endregion
        /// <summary>
        /// Registers the "add" and "choose columns" menu buttons.
        /// </summary>
        public CustomerViewModel()
        {
            MenubtnLists.Add(new Menubtn("jiahao.png", true, AddCustomer_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(object navigationData)
        {
            AllColumnNames = "分类,顾客类型,积分,应收额,预收款,期初应收额,期初预收额,所属区域,是否允许欠款,已停用,条码,联系电话,顾客备注,顾客地址";
           // On the first open, the default selection of four columns is saved under this type's
           // key. Later opens keep whatever the user saved. The flag is set at the end of this
           // method.
           if(!global_Set.Instance.NoFirstOpenCustomer)
            Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "顾客类型,积分,应收额,联系电话");
            //获取已经选择的字段 
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            // The names are copied into the base properties before base initialization and copied
            // back afterwards, so any changes the base makes are picked up here.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
          
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            // Row height depends on the selected column count, so it is computed after the
            // selection is settled.
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenCustomer = true;
            IsShowMenu = true;
            IsShowCreate = true;
           CustomersQueries = new ObservableCollection<CustomerQuery>();
            所属区域s = new ObservableCollection<SmallItems>();
            // The "all" entries use an empty area name and type ID 0. They are selected by default
            // below.
            所属区域s.Add(new SmallItems("所有区域", ""));
            顾客类型s = new ObservableCollection<CustomerType>();
            顾客类型s.Add(new CustomerType(0, "所有类型"));
            var rt = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.顾客区域, "");
            // A failed lookup returns early, which skips both the message subscriptions and the
            // first page load.
            if (!string.IsNullOrEmpty(rt.ErrorMessage))
            {
                this.Toast(rt.ErrorMessage);
                return;
            }
            if (rt.Result_Data != null && rt.Result_Data.Count > 0)
            {
                所属区域s.AddRange(rt.Result_Data);
            }
            var rt2 = Biz_所有业务.doc_顾客.Query_CustomerType("");
            if (!string.IsNullOrEmpty(rt2.ErrorMessage))
            {
                this.Toast(rt2.ErrorMessage);
                return;
            }
            if (rt2.Result_Data != null && rt2.Result_Data.Count > 0)
            {
                顾客类型s.AddRange(rt2.Result_Data);
            }
            // Index 0 always exists because the "all" entries were added first.
            顾客类型_Now = 顾客类型s[0];
            所属区域_Now = 所属区域s[0];
            // The backing field is written directly, so no change notification fires.
            _页号 = 1;
            do_注册消息();

            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // The first page is loaded on the UI thread, queued behind this call; disposing the
            // progress dialog when the command returns hides the loading indicator.
            Device.BeginInvokeOnMainThread(() => {
                using (progress)
                {
                    // true keeps the collection created above, and with 页号 at 1 this loads page 1.
                    this.RefreshCustomers_Command.Execute(true);
                }
            });
        }
        /// <summary>
        /// 表头高度
        /// </summary>
        public override void SetListViewRowHeight()
        {

            var lists = new List<string>();
            // Blank entries, such as those from a trailing comma, are not counted.
            foreach (string name in BaseSelectedColumnNames.Split(','))
            {
                if (name.Trim() == "")
                    continue;
                lists.Add(name);
            }
            // Two columns fit per row, at 28 each plus 40. For example, 4 columns give ceil(2) ×
            // 28 + 40 = 96, and 3 columns give ceil(1.5) × 28 + 40 = 96.
            this.rowHeight = Math.Ceiling(lists.Count / 2.0) * 28 + 40;
        }
        /// <summary>
        /// 关闭页时
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Unsubscribing first stops this page's handlers from reloading after the page has
            // closed.
            this.do_注销消息();
            return base.OnEvent_关闭页();
        }
        /// <summary>
        /// 取消订阅消息
        /// </summary>
        public void do_注销消息()
        {
            // These signatures match the ones used in do_注册消息. A mismatched generic type would
            // leave the subscription in place.
            MessagingCenter.Unsubscribe<EditCustomerViewModel>(this, "RefreshCustomer");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }
        /// <summary>
        /// 订阅消息
        /// </summary>
        public void do_注册消息()
        {
            //订阅顾客信息改变消息
            MessagingCenter.Subscribe<EditCustomerViewModel>(this, "RefreshCustomer", async (EditCustomerViewModel sender) => {
                // Any save in the edit view model triggers a reload from page 1.
                RefreshCustomers_Command.Execute(false);
            }, null);
            //订阅选择列名消息
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (SelectedColumn sender, string arg) => {
                // Every column dialog broadcasts the same message, so replies for other view
                // models are ignored.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                
                BaseAllColumnNames = AllColumnNames;
                // The base copies are updated before SetListViewRowHeight, which reads
                // BaseSelectedColumnNames.
                BaseSelectedColumnNames = SelectedColumnNames;

                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                // The view scrolls to the top, then the list reloads from page 1 with the new
                // columns.
                RefreshCustomers_Command.Execute(false);
                
            }, null);
        }
        /// <summary>
        /// 点击菜单栏
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
              new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
              {
                  // The command ignores this argument and re-reads the stored selection instead.
                  OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
              }));
        }
        /// <summary>
        /// 点击菜单栏中的新增
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            // Follows the same path as the "add" menu button.
            AddCustomer_Command.Execute(null);
        }
    }
}

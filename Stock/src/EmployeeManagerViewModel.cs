/*
 * Backs an employee list page: it loads employees filtered by the selected employee type from the
 * business layer, opens an edit page for a tapped or new employee, and lets the user choose which
 * list columns are shown. InitializeAsync prepares the column lists, stores a default column
 * choice on first open, subscribes to messages, fills the type choices and runs the refresh.
 * Messages from the edit page and the column dialog trigger refreshes, and closing the page
 * unsubscribes them. Column choices are saved per view model type name in a global settings store.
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
    /// <summary>
    /// 员工管理页面ViewModel类。
    /// </summary>
    public class EmployeeManagerViewModel : ListViewModelBase
    {
        #region 成员字段
        /// <summary>
        /// Bound list; the refresh command creates it if null and afterwards clears and refills the
        /// same instance, so the view keeps one collection.
        /// </summary>
        private ObservableCollection<Employee> _Employees = null;
        private ObservableCollection<EmployeeType> _EmployeeTypes = null;
        private EmployeeType _EmployeeType_Now;
        #endregion
        #region 属性
        //(for other class) all column names
        public static String AllColumnNames { get; set; } = "";

        // (for other class) only selected column names
        public static String SelectedColumnNames { get; set; } = "";

        #endregion     

        #region Command
        /// <summary>
        /// Each get returns a new Command; the lambda awaits nothing, so the query runs
        /// synchronously when executed.
        /// </summary>
        public ICommand RefreshEmployee_Command
        {
            get
            {
                return new Command<object>(async obj => {                  
                    if (this.Employees == null)
                    {
                        this.Employees = new ObservableCollection<Employee>();
                    }
                    // Cleared before querying, so a failed query leaves an empty list plus a
                    // toast.
                    this.Employees.Clear();
                    // Filters by EmployeeType_Now, which InitializeAsync sets before the first
                    // execute.
                    var bizResult = Biz_所有业务.doc_员工.Query_员工(EmployeeType_Now);
                    if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        this.Toast(bizResult.ErrorMessage);                 
                        return;
                    }
                    if (bizResult.Result_Data != null && bizResult.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange<Employee>(this.Employees, bizResult.Result_Data);
                    }
                });
            }
        }

        /// <summary>
        /// Expects the tapped Employee as the parameter; a null parameter does nothing.
        /// </summary>
        public ICommand QueryEmployeeDetail_Command
        {
            get
            {             
                return new Command<object>(async obj => {
                    if(obj == null) { return; }
                    var temp = (Employee)obj;
                    // Re-reads the record by its ID so the edit page gets current data, not the
                    // list copy; missing data quietly aborts.
                    var bizResult = Biz_所有业务.doc_员工.Query_员工_ByID(temp.员工ID);
                    if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        this.Toast(bizResult.ErrorMessage);
                        return;
                    }
                    if (bizResult.Result_Data == null)
                    {
                        return;
                    }
                    await Service_界面跳转.ShowWindows(typeof(EditEmployeeViewModel), bizResult.Result_Data, false,"修改员工资料");                               
                });
            }
        }

        public ICommand CreateEmployee_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // Opens the same edit page as the detail command but passes no employee.
                    await Service_界面跳转.ShowWindows(typeof(EditEmployeeViewModel), null, false, "新增员工资料");                   
                });
            }
        }

        //页面弹出列自定义对话框命令
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async info =>
                {                
                    // Reloads the saved selection, falling back to all columns, so the dialog
                    // starts from the persisted choice; its answer arrives as the
                    // "SelectDgvColumn" message.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
                    await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames,SelectedColumnNames,this.GetType()));                 
                });
            }
        }

        #endregion

        #region Property
        public ObservableCollection<Employee> Employees
        {
            get { return _Employees; }
            set
            {
                _Employees = value;
                OnPropertyChanged("Employees");
            }
        }
        public ObservableCollection<EmployeeType> EmployeeTypes
        {
            get { return _EmployeeTypes; }
            set
            {
                _EmployeeTypes = value;
                OnPropertyChanged("EmployeeTypes");
            }
        }
        public EmployeeType EmployeeType_Now
        {
            get { return _EmployeeType_Now; }
            set
            {
                _EmployeeType_Now = value; OnPropertyChanged("EmployeeType_Now");
            }
        }
        #endregion
        public EmployeeManagerViewModel() : base()
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
        }

        public override void InitializeAsync(object navigationData)
        {

            // Comma-separated full set of columns the list can show.
            AllColumnNames = "性别,职务,提成比例(%),联系电话,住址,是否为采购员,是否为业务员,是否为库管员,身份证号,出生日期,备注";
            //App第一次实例化主页时将对应的列保存到本地可替换列。
            if (!global_Set.Instance.NoFirstOpenEmployeeManager)
            {
                // Only on first open: stores two default columns under the type-name key, so the
                // read below returns them instead of all columns.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "性别,联系电话");
            }
            //读取本地一个页面将被实际展现的列
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The base class receives these values in InitializeAsync and they are copied back
            // afterwards, so any change it makes reaches the static properties.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            //后台检索信息
            base.InitializeAsync(navigationData);
            //将检索得到的信息绑定到显示界面的显示列。
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            this.SetListViewRowHeight();
            // Set after the default is written, so later opens keep the user's saved choice.
            global_Set.Instance.NoFirstOpenEmployeeManager = true;
            IsShowMenu = true;
            do_注册消息();
            // EmployeeType_Now must be set before the refresh below, since the query filters on
            // it.
            EmployeeTypes = new ObservableCollection<EmployeeType>() { EmployeeType.所有员工, EmployeeType.仓库人员, EmployeeType.需要提成的员工, EmployeeType.需要提成与非提成的员工 };
            EmployeeType_Now = EmployeeTypes[0];
            RefreshEmployee_Command.Execute(null);
        }

        /// <summary>
        /// Called when the page closes so this instance stops reacting to both messages.
        /// </summary>
        public void do_注销消息()
        {
            // 解除员工消息
            MessagingCenter.Unsubscribe<EditEmployeeViewModel>(this, "RefreshEmployee");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }

        public void do_注册消息()
        {           
            // 订阅员工消息，用于刷新
            MessagingCenter.Subscribe<EditEmployeeViewModel>(this, "RefreshEmployee", async (sender) =>
            {
                // Sent by the edit page, presumably after a save, to reload the list.
                RefreshEmployee_Command.Execute(false);
            });
            MessagingCenter.Subscribe<SelectedColumn, String>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Every column dialog broadcasts this message; only replies for this page type are
                // handled.
                if (sender.parentWindowType != this.GetType()) { return; }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                // Persists the new choice under the same key read in InitializeAsync and by the
                // dialog command.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // Scrolls to the top before reloading so the list redraws from the start with the
                // new columns.
                MessagingCenter.Send<EmployeeManagerViewModel>(this, "ScrollTop");               
                RefreshEmployee_Command.Execute(false);
            });           
        }
        //用于解除消息订阅

        public override bool OnEvent_关闭页()
        {
            // Unsubscribes before the base close logic runs.
            do_注销消息();
            return base.OnEvent_关闭页();
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            // Offers one action that runs the same column dialog command as the menu button; the
            // command ignores the passed argument.
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption[] { new ActionSheetOption("自定义列", () => OpenDialog_SetDgv_Command.Execute(SelectedColumnNames), null) });
        }
    }
}

/*
 * Runs the login screen. On initialization it loads the cached account data for the current card
 * through get_帐套缓存, fills the operator list, and restores the last operator and any remembered
 * password. On login it checks the operator password remotely, copies the returned settings and
 * rights into the shared singletons global_Set.Instance and Biz_操作员和权限.Instance, and then opens
 * the main view or the warehouse picker. InitializeAsync has to run first, because it registers
 * the MessagingCenter handlers for card switching and chain-mode warehouse selection. Cache
 * reloads and login run on background tasks while a loading dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of this property builds a new Command, which forwards its string parameter to
        /// SwitchCardNumberAsync.
        /// </summary>
        public ICommand SwitchCardNumber_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    await SwitchCardNumberAsync(msg);
                });
            }
        }
        /// <summary>
        /// Runs synchronously, so the password field is refilled in the same call that executes the
        /// command.
        /// </summary>
        public ICommand SwitchOperator_Command
        {
            get
            {
                return new Command<string>((msg) =>
                {
                    SwitchOperator(msg);
                });
            }
        }
        public ICommand SwitchDatabaseName_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    await SwitchDatabaseNameAsync(msg);
                });
            }
        }
        /// <summary>
        /// Starts a login for the selected NowOperator using NowOperatorPWD.
        /// </summary>
        public ICommand LoginInCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await LoginInAsync("123","456");
                });
            }
        }
        /// <summary>
        /// Backing field of the flag that decides two things: whether a successful login persists
        /// the password, and whether switching operator refills it.
        /// </summary>
        private bool is_记住密码;
        public bool Is_记住密码
        {
            get
            {
                return is_记住密码;
            }
            set
            {
                is_记住密码 = value;
                OnPropertyChanged("Is_记住密码");
            }
        }
        /// <summary>
        /// Initia_Data clears and refills the existing instance rather than replacing it, so bound
        /// views keep the same collection.
        /// </summary>
        private ObservableCollection<Operator> _operators;
        public ObservableCollection<Operator> Operators
        {
            get { return _operators; }
            set
            {
                _operators = value;
                OnPropertyChanged("Operators");
            }
        }
        private ObservableCollection<string> _dataBaseNames;
        public ObservableCollection<string> DataBaseNames
        {
            get { return _dataBaseNames; }
            set
            {
                _dataBaseNames = value;
                OnPropertyChanged("DataBaseNames");
            }
        }
        /// <summary>
        /// Null means no operator is chosen, and LoginInAsync then stops with a prompt.
        /// </summary>
        private Operator _NowOperator;
        public Operator NowOperator
        {
            get { return _NowOperator; }
            set
            {
                _NowOperator = value;
                OnPropertyChanged("NowOperator");
            }
        }

        private string _NowOperatorPWD;
        public string NowOperatorPWD
        {
            get { return _NowOperatorPWD; }
            set
            {
                _NowOperatorPWD = value;

                OnPropertyChanged("NowOperatorPWD");
            }
        }

        /// <summary>
        /// Has no backing field: reads and writes go straight to global_Set.Instance, so a change
        /// made there directly raises no notification here.
        /// </summary>
        public string NowUserCardID
        {
            get
            {
                return global_Set.Instance.NowUserCardID;
            }
            set
            {
                global_Set.Instance.NowUserCardID = value;
                OnPropertyChanged(nameof(NowUserCardID));
            }
        }
        /// <summary>
        /// Uses the same pass-through pattern as NowUserCardID, backed by
        /// global_Set.Instance.NowDatabaseName.
        /// </summary>
        public string NowDatabaseName
        {
            get
            {
                return global_Set.Instance.NowDatabaseName;
            }
            set
            {
                global_Set.Instance.NowDatabaseName = value;
                OnPropertyChanged(nameof(NowDatabaseName));
            }
        }
        public string _SoftVersion;

        public string SoftVersion
        {
            get { return _SoftVersion; }
            set
            {
                _SoftVersion = value;
                OnPropertyChanged("SoftVersion");
            }
        }
        public  bool _is试用 ;
        public bool is试用
        {
            get { return _is试用; }
            set
            {
                _is试用 = value;
                OnPropertyChanged("is试用");
            }
        }
        /// <summary>
        /// navigationData must be a boxed bool or null; null is treated as false, which means no
        /// trial mode.
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {
            SoftVersion = "3.81";
            // Subscriptions are keyed on this instance, so handlers run for messages sent while
            // this view model is subscribed.
            注册消息订阅();
            if (navigationData==null)
            {
                navigationData = false;
            }
            is试用 =(bool)navigationData;
            Initia_Data(is试用);
        }
        /// <summary>
        /// 注册消息订阅
        /// </summary>
        private void 注册消息订阅()
        {
            //订阅消息（切换卡号）
            MessagingCenter.Subscribe<RegisterViewModel, RegisterViewModel.InitParameter>(this, "SwitchCard", async (sender, arg) =>
            {
                // After a new card is entered, its card number and password become the global
                // ones. The server client is re-initialised without a token or database name, and
                // the cache is then reloaded with an empty name.
                if (arg != null)
                {
                    global_Set.Instance.NowUserCardID = arg.卡号;
                    global_Set.Instance.NowUserPassWord = arg.密码;
                    // The token and database name are empty here because they only arrive from the
                    // cache load that follows.
                    Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl,
                          global_Set.Instance.NowUserCardID,
                          global_Set.Instance.HardwareNumber,"","");
                    var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("正在加载账套...", null, null, true);
                    // load_ZhangTao is async void and is not awaited, so the using block disposes
                    // the dialog as soon as that call returns to this lambda.
                    Task task = new Task(async () =>
                    {
                        using (progress)
                        {
                            load_ZhangTao("");
                        }
                    });
                    task.Start();
                }
            });
            //订阅消息（选择了连锁模式仓库）
            MessagingCenter.Subscribe<SelectLibViewModel, Lib>(this, "SelectLib", async (sender, arg) =>
            {
                // Chain mode is switched on and the chosen warehouse ID is stored. LoginInAsync
                // later checks that ID, so it can skip the picker if the warehouse is still
                // enabled.
                if (arg != null)
                {
                    global_Set.Instance.seriviceGlobalSet.is连锁模式 = true;
                    global_Set.Instance.ChainModeLibID = arg.仓库ID;                    
                    await Service_界面跳转.ShowWindows(typeof(MainViewModel), null, true, "");
                }
            });
        }
        /// <summary>
        /// 初始化页面数据
        /// </summary>
        private async void Initia_Data(bool 是否试用)
        {
            // In trial mode, the chained assignment writes the test card and password both to the
            // globals and to the bound properties; the NowUserCardID setter writes the same value
            // back to the global.
            if (是否试用)
            {
                NowUserCardID= global_Set.Instance.NowUserCardID = global_Set.Instance.TestCardName;
                NowOperatorPWD= global_Set.Instance.NowUserPassWord = global_Set.Instance.TestPassWord;
            }

            // Umeng initialisation happens only when an IDevice implementation is registered.
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            if (device != null)
            {
                device.InitUmeng();
            }

            // get_帐套缓存 returns its result directly rather than a Task, and on success
            // load_ZhangTao reaches no await. So Biz_操作员和权限.Instance.operators is already assigned
            // when the next lines read it.
            load_ZhangTao(string.IsNullOrEmpty(global_Set.Instance.NowDatabaseName) ? "" :
       global_Set.Instance.NowDatabaseName);

            if (Operators == null)
            {
                Operators = new ObservableCollection<Operator>();
            }
            // Clearing the list and resetting NowOperator makes a repeated initialisation start
            // from an empty selection.
            Operators.Clear();
            NowOperator = null;
            ToolHepler.AddRange(Operators, Biz_操作员和权限.Instance.operators);
            // If a last operator ID is stored but no operator matches it, NowOperator stays null.
            // Falling back to the first operator only happens when no ID is stored at all.
            if (!string.IsNullOrEmpty(global_Set.Instance.LastLoginOperatorID) && Operators != null)
            {
                List<Operator> ops = new List<Operator>(Operators);
                Operator op = Biz_所有业务.sys_操作员.GetOperator(ops, new DataType().int_from_obj(global_Set.Instance.LastLoginOperatorID));
                if (op != null)
                {
                    NowOperator = op;
                }
            }
            else if (Operators.Count > 0)
            {
                NowOperator = Operators[0];
            }
            Is_记住密码 = global_Set.Instance.IsRemenberPass;
            if (Is_记住密码)
            {
                NowOperatorPWD = global_Set.Instance.LastPassWord;
            }
            // The test card always gets the test password, whatever the remember flag says.
            if(NowUserCardID== global_Set.Instance.TestCardName)
            {
                NowOperatorPWD = global_Set.Instance.TestPassWord;
            }
            // Trial mode logs in automatically right after the data is loaded.
            if (是否试用)
            {
              await LoginInAsync("123","456");
            }
        }
        /// <summary>
        /// Fetches the cached data for the current card, password and version. On success it stores
        /// the 帐套 name, the access token (taken from safetyPassword) and the operators,
        /// re-initialises the server client with them, and refreshes the bound lists. Exceptions
        /// are swallowed, which leaves the previous state in place.
        /// </summary>
        async void load_ZhangTao(string str_帐套名称)
        {
            try
            {
                BizResult<AccountCache> re_AccountCache = Biz_所有业务.sys_登录验证.get_帐套缓存(global_Set.Instance.NowUserCardID,
                    global_Set.Instance.NowUserPassWord, str_帐套名称, SoftVersion,
                    global_Set.Instance.HardwareNumber);
                //需要重新注册
                if (!string.IsNullOrEmpty(re_AccountCache.ErrorMessage) || re_AccountCache.ErrorMessage != "")
                {
                    Toast(re_AccountCache.ErrorMessage);
                    await Service_界面跳转.ShowWindows(typeof(RegisterViewModel), RegisterViewModel.LoginOrRegister.登录, false, "切换卡号");
                    return;
                }
                if (!string.IsNullOrEmpty(re_AccountCache.ErrorMessage))
                {
                    this.Toast(re_AccountCache.ErrorMessage);
                    return;
                }
                global_Set.Instance.NowDatabaseName = re_AccountCache.Result_Data.zhangTao;
                global_Set.Instance.AccessToken = re_AccountCache.Result_Data.safetyPassword;
                Biz_操作员和权限.Instance.operators = re_AccountCache.Result_Data.operatorList;
                // This second initialisation carries the token and database name that the earlier
                // card-switch call did not have.
                Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl,
                 global_Set.Instance.NowUserCardID,
                 global_Set.Instance.HardwareNumber,
                 global_Set.Instance.AccessToken,
                 global_Set.Instance.NowDatabaseName);

                // Replaces the bound collection with a copy of zhangTaoList, so it is a new
                // reference each time.
                DataBaseNames = new ObservableCollection<string>(new List<string>(re_AccountCache.Result_Data.zhangTaoList));

                NowUserCardID = global_Set.Instance.NowUserCardID;
                NowDatabaseName = re_AccountCache.Result_Data.zhangTao;
                // Shows the expiry reminder, using the number of days from the cache.
                DaoQiTiXingViewModel.到期提醒(re_AccountCache.Result_Data.DaoQiTianShu);
            }
            catch (Exception)
            { }
         }
        /// <summary>
        /// 能登录自己的账套了
        /// </summary>
        /// <returns></returns>
        private async Task LoginInAsync(string operatorName, string password)
        {
            // The operator selection is checked before any dialog or background work begins.
            if (NowOperator == null)
            {
                await this.ShowMessageAsync("选择操作员", "提示");
                return;
            }
            // A null password becomes "", so MD5_Encrypt always receives a string.
            if (string.IsNullOrEmpty(NowOperatorPWD))
            {
                NowOperatorPWD = "";
            }
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("正在登录...", null, null, true);
            // The lambda is marked async but contains no await, so its body runs to the end on the
            // background task before the using block disposes the dialog.
            Task task = new Task(async () =>
            {
                using (progress)
                {
                    try
                    {                    
                        // Only the MD5 hash of the password is sent, together with the operator
                        // ID, card ID and hardware number.
                        BizResult<OperatorCache> re_operatorCache = Biz_所有业务.sys_操作员.get_OperatorCache(ToolHepler.MD5_Encrypt(NowOperatorPWD),
                            NowOperator.操作员ID, global_Set.Instance.NowUserCardID, global_Set.Instance.HardwareNumber);
                        if (!string.IsNullOrEmpty(re_operatorCache.ErrorMessage))
                        {
                            Toast(re_operatorCache.ErrorMessage);
                            return;
                        }

                        OperatorCache cache = re_operatorCache.Result_Data;
                        // The request itself succeeded, but the server reported the password as
                        // wrong.
                        if (!cache.isPWDRight)
                        {
                            Toast("操作员密码错误");
                            return;
                        }
                        // With the remember flag off, the stored password is blanked. This keeps a
                        // previously remembered password from staying behind.
                        if (Is_记住密码)
                        {
                            global_Set.Instance.LastPassWord = NowOperatorPWD;
                        }
                        else
                        {
                            global_Set.Instance.LastPassWord = "";
                        }
                        global_Set.Instance.IsRemenberPass = Is_记住密码;
                        global_Set.Instance.LastLoginOperatorID = NowOperator.操作员ID.ToString();
                        Biz_操作员和权限.Instance.nowOperator = NowOperator;
                        global_Set.Instance.benJiHao = cache.benJiHao;    //更新本机号
                        // operatorRightList has to be assigned before SetOperatorRightsCache,
                        // which reads it back from the same singleton.
                        Biz_操作员和权限.Instance.operatorRightList = cache.operatorRightList;
                        global_Set.Instance.shouJiaXuanXiang = cache.shouJiaXuanXiang;   //更新收银选项
                        Biz_缓存资料.customerTypeList = cache.customerTypeList;
                        global_Set.Instance.seriviceGlobalSet = cache.globalSet;

                        Biz_缓存资料.libList = cache.libList;
                        Biz_操作员.SetOperatorRightsCache(Biz_操作员和权限.Instance.operatorRightList, Biz_操作员和权限.Instance.AllMenuButtonRight); //设置操作员权限
                        // Clears the sys_忙状态 entries for the benJiHao assigned just above, so it
                        // has to come after that assignment.
                        Biz_所有业务.sys_忙状态.clear_all_by_BenJiHao(global_Set.Instance.benJiHao);
                        // Outside chain mode, any stored warehouse is reset to 0. Navigation is
                        // marshalled to the main thread because this code runs on a background
                        // task.
                        if (!re_operatorCache.Result_Data.globalSet.is连锁模式)
                        {
                            global_Set.Instance.seriviceGlobalSet.is连锁模式 = false;
                            global_Set.Instance.ChainModeLibID = 0;//当前仓库为Chain模式下的仓库
                            SaveOperatorPass();
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Service_界面跳转.ShowWindows(typeof(MainViewModel), null, true, "");
                            });
                        }
                        else//连锁模式
                        {
                            // A warehouse chosen earlier is reused only if it is still among the
                            // enabled warehouses. A query error or an empty result stops the login
                            // without opening the picker.
                            if (global_Set.Instance.ChainModeLibID != 0)//已经选择了连锁仓库
                            {
                                BizResult<IList<Lib>> re = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.启用, "");
                                if (!string.IsNullOrEmpty(re.ErrorMessage))
                                {
                                    Toast(re.ErrorMessage);
                                    return;
                                }
                                if (re.Result_Data == null || re.Result_Data.Count == 0)
                                {
                                    Toast("获取仓库信息失败");
                                    return;
                                }
                                // A null lib, meaning the stored ID is no longer enabled, falls
                                // through to the warehouse picker below.
                                Lib lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(re.Result_Data, global_Set.Instance.ChainModeLibID);
                                if (lib != null)
                                {
                                    SaveOperatorPass();
                                    MainThread.BeginInvokeOnMainThread(() =>
                                    {
                                        Service_界面跳转.ShowWindows(typeof(MainViewModel), null, true, "");
                                    });
                                    return;
                                }
                            }
                            // Reached when no warehouse is stored or the stored one was not found;
                            // the login finishes after the user picks one there.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Service_界面跳转.ShowWindows(typeof(SelectLibViewModel), null, false, "连锁模式选择仓库");
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Toast(ex.Message);
                    }
                }
            });
            task.Start();
        }
        /// <summary>
        /// 保存操作员的密码
        /// </summary>
        private void SaveOperatorPass()
        {
            // Passwords are stored only when the remember flag is set, so turning it off leaves
            // existing entries in place.
            if (!Is_记住密码)
            {
                return;
            }
            if (Biz_操作员和权限.Instance.OperatorPasses == null)
            {
                Biz_操作员和权限.Instance.OperatorPasses = new ObservableCollection<OperatorPass>();
            }
            ObservableCollection<OperatorPass> operatorPasses = Biz_操作员和权限.Instance.OperatorPasses;
            foreach (var item in operatorPasses)
            {
                // Entries are matched by operator 姓名 rather than by ID, so operators with the same
                // name share one entry.
                if (item.操作员名称.Equals(NowOperator.姓名))
                {
                    item.操作员密码 = NowOperatorPWD;
                    // The collection is assigned back to the singleton property after the change,
                    // both when an entry is updated and when one is added.
                    Biz_操作员和权限.Instance.OperatorPasses = operatorPasses;
                    return;
                }
            }
            operatorPasses.Add(new OperatorPass(NowOperator.姓名, NowOperatorPWD));
            Biz_操作员和权限.Instance.OperatorPasses = operatorPasses;
        }
        /// <summary>
        /// 切换卡号
        /// </summary>
        private async Task SwitchCardNumberAsync(string msg)
        {
            // The current card number and password are handed to the register view to pre-fill it.
            RegisterViewModel.InitParameter initParameter = new RegisterViewModel.InitParameter();
            initParameter.卡号 = global_Set.Instance.NowUserCardID;
            initParameter.密码 = global_Set.Instance.NowUserPassWord;
            await Service_界面跳转.ShowWindows(typeof(RegisterViewModel),
                initParameter, true, "切换卡号");
        }
        /// <summary>
        /// 切换操作员
        /// </summary>
        private void SwitchOperator(string msg)
        {
            // With the remember flag off, the field is simply cleared.
            if (!Is_记住密码)
            {
                NowOperatorPWD = "";
                return;
            }
            if (Biz_操作员和权限.Instance.OperatorPasses == null)
            {
                Biz_操作员和权限.Instance.OperatorPasses = new ObservableCollection<OperatorPass>();
            }
            if (Biz_操作员和权限.Instance.OperatorPasses.Count == 0)
            {
                NowOperatorPWD = "";
            }
            // The field is cleared on every non-matching entry and set on the first match by 姓名.
            // For example, entries [A, B] with B selected give "" after A and then B's password.
            foreach (var item in Biz_操作员和权限.Instance.OperatorPasses)
            {
                if (item.操作员名称.Equals(NowOperator.姓名))
                {
                    NowOperatorPWD = item.操作员密码;
                    return;
                }
                else
                {
                    NowOperatorPWD = "";
                }
            }
        }
        /// <summary>
        /// 切换帐套
        /// </summary>
        private async Task SwitchDatabaseNameAsync(string msg)
        {
            // With no 帐套 list loaded there is nothing to choose from.
            if (DataBaseNames == null || DataBaseNames.Count == 0)
            {
                return;
            }
            string[] btns = new List<string>(DataBaseNames).ToArray();
            string Result = await this.ActionSheetAsync("帐套列表", "", "", btns);
            // An empty result from the action sheet returns without reloading anything.
            if (Result == "")
            {
                return;
            }
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("正在加载账套...", null, null, true);
            // The chosen name is reloaded on a background task, and the loading dialog is disposed
            // when load_ZhangTao returns.
            Task task = new Task(async () =>
            {
                using (progress)
                {
                    load_ZhangTao(Result);
                }
            });
            task.Start();
        }
    }
}

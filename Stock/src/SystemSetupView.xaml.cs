/*
 * Shows and edits the system settings and handles clearing the current card's data.
 * InitializeAsync builds the fixed option lists, fills the warehouse list from the cache and
 * copies current values from global_Set.Instance into bindable properties. Save_SystemSetup checks
 * the chain-mode warehouse, writes a Global_Set entity through Save_系统设置, and copies the values
 * back into global_Set.Instance only after that call reports no error. Card clearing takes two
 * steps: ClearCard_Command opens the password dialog, and the "checkPassWordSuccess" subscription
 * made in InitializeAsync does the clearing, so InitializeAsync must run before the dialog can
 * lead anywhere.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public partial class SystemSetupView : BaseContentPage
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout that binds to SystemSetupViewModel.
        /// </summary>
        public SystemSetupView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Holds one bindable property per setting, and most pickers have a list property (…s) and a
    /// selected-item property (…_Now). The …_Now string chosen in a picker is both what gets saved
    /// and what InitializeAsync reads back.
    /// </summary>
    public class SystemSetupViewModel : ViewModelBase
    {
        private string _企业名称;
        /// <summary>
        /// The four int fields are capped at 9999 by their setters; nothing sets a lower bound.
        /// </summary>
        private int _int消费金额;
        private int _int积分折现金;
        private int _int删除库存天数;
        private int _int不能退货天数;
        private bool _is启用有效期;
        private bool _is启用库存区分供应商;
        private bool _is允许负库存;
        private bool _is计算会员积分;
        private bool _is历史价优先;
        private bool _is连锁模式;
        private int _xWidth;
        private System.Collections.ObjectModel.ObservableCollection<Business.Lib> _Libs;
        /// <summary>
        /// Warehouse used when chain mode is on; it must be an item of _Libs for the picker to show
        /// it as selected.
        /// </summary>
        private Business.Lib _Lib_Now;
        private System.Collections.ObjectModel.ObservableCollection<string> _入库价格输入方式s;
        private string _入库价格输入方式_Now;
        private System.Collections.ObjectModel.ObservableCollection<string> _售价方案s;
        private string _售价方案_Now;
        private System.Collections.ObjectModel.ObservableCollection<string> _折扣计算s;
        private string _折扣计算_Now;
        private System.Collections.ObjectModel.ObservableCollection<string> _成本核算方式s;
        private string _成本核算方式_Now;
        private System.Collections.ObjectModel.ObservableCollection<string> _积分小数位数s;
        private string _积分小数位数_Now;
        private bool _IsShowCancelBtn;

        /// <summary>
        /// The expression body builds a new Command on each read. It only opens the password check;
        /// the data is cleared by the "checkPassWordSuccess" handler once the password passes.
        /// </summary>
        public ICommand ClearCard_Command => new Command(async obj =>
        {

            Frame.Service_界面跳转.ShowDialog(TitleView, typeof(CheckCardPassViewModel));

        });

        /// <summary>
        /// Fields are copied into a new Global_Set entity, saved, and then mirrored into
        /// global_Set.Instance, in that order, so the in-memory settings change only after a
        /// successful save.
        /// </summary>
        public ICommand Save_SystemSetup => new Command(async obj =>
        {
            // Chain mode needs a warehouse because its 仓库ID is read further down when
            // ChainModeLibID is set.
            if (is连锁模式 && Lib_Now == null)
            {
                Service_对话框.Toast("启用连锁模式时，必须选择一个仓库");
                return;
            }
            Global_Set entity = new Global_Set();
            entity.is启用商品有效期 = this.is启用有效期;
            entity.消费多少元获得1积分 = this.int消费金额;
            // Maps the picker text to a digit count: "保留整数" gives 0, "保留一位小数" gives 1, and any
            // other text gives 2.
            if (this.积分小数位数_Now.Equals("保留整数"))
            {
                entity.积分小数位数 = 0;
            }
            else
            {
                entity.积分小数位数 = this.积分小数位数_Now.Equals("保留一位小数") ? 1 : 2;
            }
            entity.积分折现金 = this.int积分折现金;
            entity.企业名称 = this.企业名称;
            entity.售价方案 = this.售价方案_Now;
            entity.单品折扣与会员折扣 = this.折扣计算_Now;
            entity.is特价商品计算会员积分 = this.is计算会员积分;
            entity.售完X天删除库存 = this.int删除库存天数;
            entity.售完X天不退货 = this.int不能退货天数;
            entity.成本核算方式 = this.成本核算方式_Now;
            entity.is启用库存区分供应商 = this.is启用库存区分供应商;
            entity.is允许销售产生负库存 = this.is允许负库存;
            entity.is连锁模式 = this.is连锁模式;
            // The settings are saved along with the machine number global_Set.Instance.benJiHao; a
            // non-empty ErrorMessage means failure.
            BizResult<bool> bizResult = Business.Biz_所有业务.sys_系统设置.Save_系统设置(entity, global_Set.Instance.benJiHao);
            // Returning here leaves global_Set.Instance untouched, so the in-memory settings still
            // match what was stored before.
            if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                Toast(bizResult.ErrorMessage);
                return;
            }
            // Starts at 0 and is overwritten below, using the same three-way mapping as the entity
            // above.
            global_Set.Instance.seriviceGlobalSet.积分小数位数 = 0;
            if (!this.积分小数位数_Now.Equals("保留整数"))
            {
                global_Set.Instance.seriviceGlobalSet.积分小数位数 = this.积分小数位数_Now.Equals("保留一位小数") ? 1 : 2;
            }
            global_Set.Instance.seriviceGlobalSet.is启用商品有效期 = this.is启用有效期;
            global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分 = this.int消费金额;
            global_Set.Instance.seriviceGlobalSet.积分折现金 = this.int积分折现金;
            global_Set.Instance.seriviceGlobalSet.企业名称 = this.企业名称;
            global_Set.Instance.seriviceGlobalSet.售价方案 = this.售价方案_Now;
            global_Set.Instance.seriviceGlobalSet.单品折扣与会员折扣 = this.折扣计算_Now;
            global_Set.Instance.seriviceGlobalSet.is特价商品计算会员积分 = this.is计算会员积分;
            global_Set.Instance.seriviceGlobalSet.售完X天删除库存 = this.int删除库存天数;
            global_Set.Instance.seriviceGlobalSet.售完X天不退货 = this.int不能退货天数;
            global_Set.Instance.seriviceGlobalSet.成本核算方式 = this.成本核算方式_Now;
            global_Set.Instance.seriviceGlobalSet.is启用库存区分供应商 = this.is启用库存区分供应商;
            global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存 = this.is允许负库存;
            global_Set.Instance.seriviceGlobalSet.is连锁模式 = this.is连锁模式;
            // History-price priority and the stock-in price input mode are not in the saved
            // entity; they are kept only on global_Set.Instance.
            global_Set.Instance.IsHistoryPrice = is历史价优先;
            global_Set.Instance.入库价格输入方式_Now = this.入库价格输入方式_Now;
            
            // ChainModeLibID of 0 means no chain warehouse; InitializeAsync looks up Lib_Now only
            // when it is non-zero.
            if (global_Set.Instance.seriviceGlobalSet.is连锁模式)
            {
                global_Set.Instance.ChainModeLibID = Lib_Now.仓库ID;
            }
            else
            {
                global_Set.Instance.ChainModeLibID = 0;
            }

            Toast("保存成功!");
            // The page closes only on success; the early returns above keep it open so the user
            // can correct the input.
            await Service_界面跳转.CloseWindows();
        });

        public string 企业名称
        {
            get
            {
                return this._企业名称;
            }
            set
            {
                this._企业名称 = value;
                this.OnPropertyChanged("企业名称");
            }
        }

        /// <summary>
        /// The setter caps the value at 9999: 12000 is stored as 9999, while 500 and negative
        /// numbers pass through unchanged.
        /// </summary>
        public int int消费金额
        {
            get
            {
                return this._int消费金额;
            }
            set
            {
                this._int消费金额 = ((value <= 9999) ? value : 9999);
                this.OnPropertyChanged("int消费金额");
            }
        }

        /// <summary>
        /// Capped at 9999 in the same way as int消费金额.
        /// </summary>
        public int int积分折现金
        {
            get
            {
                return this._int积分折现金;
            }
            set
            {
                this._int积分折现金 = ((value <= 9999) ? value : 9999);
                this.OnPropertyChanged("int积分折现金");
            }
        }

        /// <summary>
        /// Days value, capped at 9999; saved as 售完X天删除库存.
        /// </summary>
        public int int删除库存天数
        {
            get
            {
                return this._int删除库存天数;
            }
            set
            {
                this._int删除库存天数 = ((value <= 9999) ? value : 9999);
                this.OnPropertyChanged("int删除库存天数");
            }
        }

        /// <summary>
        /// Days value, capped at 9999; saved as 售完X天不退货.
        /// </summary>
        public int int不能退货天数
        {
            get
            {
                return this._int不能退货天数;
            }
            set
            {
                this._int不能退货天数 = ((value <= 9999) ? value : 9999);
                this.OnPropertyChanged("int不能退货天数");
            }
        }

        public bool is启用有效期
        {
            get
            {
                return this._is启用有效期;
            }
            set
            {
                this._is启用有效期 = value;
                this.OnPropertyChanged("is启用有效期");
            }
        }

        public bool is启用库存区分供应商
        {
            get
            {
                return this._is启用库存区分供应商;
            }
            set
            {
                this._is启用库存区分供应商 = value;
                this.OnPropertyChanged("is启用库存区分供应商");
            }
        }

        public bool is允许负库存
        {
            get
            {
                return this._is允许负库存;
            }
            set
            {
                this._is允许负库存 = value;
                this.OnPropertyChanged("is允许负库存");
            }
        }

        public bool is计算会员积分
        {
            get
            {
                return this._is计算会员积分;
            }
            set
            {
                this._is计算会员积分 = value;
                this.OnPropertyChanged("is计算会员积分");
            }
        }

        public bool is历史价优先
        {
            get
            {
                return this._is历史价优先;
            }
            set
            {
                this._is历史价优先 = value;
                this.OnPropertyChanged("is历史价优先");
            }
        }

        /// <summary>
        /// When true, saving requires Lib_Now to be set.
        /// </summary>
        public bool is连锁模式
        {
            get
            {
                return this._is连锁模式;
            }
            set
            {
                this._is连锁模式 = value;
                this.OnPropertyChanged("is连锁模式");
            }
        }

        /// <summary>
        /// Screen width in whole units, set once in InitializeAsync for the view to bind to.
        /// </summary>
        public int xWidth
        {
            get
            {
                return this._xWidth;
            }
            set
            {
                this._xWidth = value;
                this.OnPropertyChanged("xWidth");
            }
        }

        /// <summary>
        /// Filled from Business.Biz_缓存资料.libList in InitializeAsync; Lib_Now is looked up within
        /// this collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Business.Lib> Libs
        {
            get
            {
                return this._Libs;
            }
            set
            {
                this._Libs = value;
                this.OnPropertyChanged("Libs");
            }
        }

        /// <summary>
        /// Chosen chain-mode warehouse; its 仓库ID becomes global_Set.Instance.ChainModeLibID on
        /// save.
        /// </summary>
        public Business.Lib Lib_Now
        {
            get
            {
                return this._Lib_Now;
            }
            set
            {
                this._Lib_Now = value;
                this.OnPropertyChanged("Lib_Now");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> 入库价格输入方式s
        {
            get
            {
                return this._入库价格输入方式s;
            }
            set
            {
                this._入库价格输入方式s = value;
                this.OnPropertyChanged("入库价格输入方式s");
            }
        }

        /// <summary>
        /// Kept only in global_Set.Instance, not in the saved entity.
        /// </summary>
        public string 入库价格输入方式_Now
        {
            get
            {
                return this._入库价格输入方式_Now;
            }
            set
            {
                this._入库价格输入方式_Now = value;
                this.OnPropertyChanged("入库价格输入方式_Now");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> 售价方案s
        {
            get
            {
                return this._售价方案s;
            }
            set
            {
                this._售价方案s = value;
                this.OnPropertyChanged("售价方案s");
            }
        }

        public string 售价方案_Now
        {
            get
            {
                return this._售价方案_Now;
            }
            set
            {
                this._售价方案_Now = value;
                this.OnPropertyChanged("售价方案_Now");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> 折扣计算s
        {
            get
            {
                return this._折扣计算s;
            }
            set
            {
                this._折扣计算s = value;
                this.OnPropertyChanged("折扣计算s");
            }
        }

        public string 折扣计算_Now
        {
            get
            {
                return this._折扣计算_Now;
            }
            set
            {
                this._折扣计算_Now = value;
                this.OnPropertyChanged("折扣计算_Now");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> 成本核算方式s
        {
            get
            {
                return this._成本核算方式s;
            }
            set
            {
                this._成本核算方式s = value;
                this.OnPropertyChanged("成本核算方式s");
            }
        }

        public string 成本核算方式_Now
        {
            get
            {
                return this._成本核算方式_Now;
            }
            set
            {
                this._成本核算方式_Now = value;
                this.OnPropertyChanged("成本核算方式_Now");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> 积分小数位数s
        {
            get
            {
                return this._积分小数位数s;
            }
            set
            {
                this._积分小数位数s = value;
                this.OnPropertyChanged("积分小数位数s");
            }
        }

        /// <summary>
        /// Expected to be one of the three strings in 积分小数位数s; both save steps compare against
        /// those exact texts.
        /// </summary>
        public string 积分小数位数_Now
        {
            get
            {
                return this._积分小数位数_Now;
            }
            set
            {
                this._积分小数位数_Now = value;
                this.OnPropertyChanged("积分小数位数_Now");
            }
        }

        /// <summary>
        /// Set to true in InitializeAsync only when the operator has the operator-maintenance menu
        /// right; otherwise it stays false.
        /// </summary>
        public bool IsShowCancelBtn
        {
            get
            {
                return this._IsShowCancelBtn;
            }
            set
            {
                this._IsShowCancelBtn = value;
                this.OnPropertyChanged("IsShowCancelBtn");
            }
        }

        /// <summary>
        /// The option lists are created before the …_Now values are assigned, and Libs is filled
        /// before the warehouse lookup, so each selected value has a list to match.
        /// </summary>
        public override void InitializeAsync(object obj)
        {

            // Rounds the screen width to a whole number, e.g. 411.4 becomes 411.
            this.xWidth = (int)Math.Round(App.ScreenWidth, 0);
            Libs = new System.Collections.ObjectModel.ObservableCollection<Lib>();
            折扣计算s = new System.Collections.ObjectModel.ObservableCollection<string>
            {
                "单商品折扣优先",
                "会员折扣优先",
                "取两者的低折扣"
            };
            this.成本核算方式s = new System.Collections.ObjectModel.ObservableCollection<string>
            {
                "个别计价法",
                "移动加权平均法"
            };
            this.售价方案s = new System.Collections.ObjectModel.ObservableCollection<string>
            {
                "折扣计算",
                "选定价格"
            };
            this.入库价格输入方式s = new System.Collections.ObjectModel.ObservableCollection<string>
            {
                "手工输入",
                "默认进价(商品资料)",
                "最新进价"
            };
            this.积分小数位数s = new System.Collections.ObjectModel.ObservableCollection<string>
            {
                "保留整数",
                "保留一位小数",
                "保留两位小数"
            };
            // Copies the cached warehouse list into the bound collection.
            ToolHepler.AddRange(Libs, Business.Biz_缓存资料.libList);
            this.折扣计算_Now = global_Set.Instance.seriviceGlobalSet.单品折扣与会员折扣;
            this.成本核算方式_Now = global_Set.Instance.seriviceGlobalSet.成本核算方式;
            // Reverse of the save mapping: 0 gives "保留整数", 1 gives "保留一位小数", and any other value,
            // such as 3, gives "保留两位小数".
            if (global_Set.Instance.seriviceGlobalSet.积分小数位数 == 0)
            {
                this.积分小数位数_Now = "保留整数";
            }
            else
            {
                this.积分小数位数_Now = ((global_Set.Instance.seriviceGlobalSet.积分小数位数 == 1) ? "保留一位小数" : "保留两位小数");
            }
            this.售价方案_Now = global_Set.Instance.seriviceGlobalSet.售价方案;
            // An empty stored value falls back to the first option, "手工输入".
            this.入库价格输入方式_Now = (global_Set.Instance.入库价格输入方式_Now.Equals("") ? this.入库价格输入方式s[0] : global_Set.Instance.入库价格输入方式_Now);
            this.企业名称 = global_Set.Instance.seriviceGlobalSet.企业名称;
            this.is历史价优先 = global_Set.Instance.IsHistoryPrice;
            this.is启用有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;
            this.is允许负库存 = global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存;
            this.is启用库存区分供应商 = global_Set.Instance.seriviceGlobalSet.is启用库存区分供应商;
            this.is计算会员积分 = global_Set.Instance.seriviceGlobalSet.is特价商品计算会员积分;
            this.is连锁模式 = global_Set.Instance.seriviceGlobalSet.is连锁模式;
            // The warehouse is looked up only when a chain warehouse was saved before.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                Lib_Now = Business.Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }
            // These go through the capping setters, so a stored value above 9999 is shown as 9999.
            this.int不能退货天数 = global_Set.Instance.seriviceGlobalSet.售完X天不退货;
            this.int删除库存天数 = global_Set.Instance.seriviceGlobalSet.售完X天删除库存;
            this.int消费金额 = global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分;
            this.int积分折现金 = global_Set.Instance.seriviceGlobalSet.积分折现金;
            // Only operators with the operator-maintenance right see the cancel button.
            if (Biz_所有业务.sys_操作员.isHaveRight_菜单_操作员维护())
            {
               IsShowCancelBtn=true;
            }
            // CheckCardPassViewModel sends this message after the password is verified. The user
            // must confirm again, because clearing the card cannot be undone.
            MessagingCenter.Subscribe<CheckCardPassViewModel>(this, "checkPassWordSuccess", async (CheckCardPassViewModel sender) =>
            {
                if (!await ShowConfirmAsync("注销卡号后会清除一切卡号数据信息,且操作不可逆。确定清除吗?", "提示", "确认", "取消"))
                {
                    return;
                }
                // The loading dialog is disposed by the using block inside the task, which closes
                // it on every path, including the early returns.
                var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("正在注销卡号...");
                // The work runs on a separate task, started below, so the loading dialog can show
                // while 注销卡号 runs.
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(async () =>
                {
                    using (progress)
                    {
                        // Clears the current card; a non-empty ErrorMessage or a non-empty
                        // Result_Data is shown as a toast and stops the process.
                        BizResult<string> result = Business.Biz_所有业务.sys_登录验证.注销卡号(global_Set.Instance.NowUserCardID);
                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                        {
                            Toast(result.ErrorMessage);
                            return;
                        }
                        if (!string.IsNullOrEmpty(result.Result_Data))
                        {
                            Toast(result.Result_Data);
                            return;
                        }
                        // Clears the remembered card name, card password, operator and password,
                        // so the next start does not reuse the cleared card.
                        global_Set.Instance.LastCardName = "";
                        global_Set.Instance.LastCardPass = "";
                        global_Set.Instance.LastLoginOperatorID = "";
                        global_Set.Instance.LastPassWord = "";
                        Toast("清除数据库成功");
                        RegisterViewModel.InitParameter initParameter = new RegisterViewModel.InitParameter();
                        // Navigation to the registration page is sent to the main thread because
                        // this code runs on the background task.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Service_界面跳转.ShowWindows(typeof(RegisterViewModel), initParameter);

                        });
                    }

                });

                // Starts the task built above; the handler returns without waiting for it.
                task.Start();
            });

        }
        
    }
}

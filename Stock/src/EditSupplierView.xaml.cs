/*
 * Backs the supplier edit page. The page hands its title-bar view to the view model and turns a
 * completed name entry into a pinyin-code request. The view model loads the category and
 * payment-method lists, then either starts a blank supplier or loads an existing one by the ID
 * passed to InitializeAsync. Save and delete go through Biz_所有业务, send "RefreshSupplierList" and
 * close the page. Categories reload when EditSmallItemViewModel sends its save or delete message;
 * InitializeAsync subscribes to both, and OnEvent_关闭页 removes those subscriptions.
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
    public partial class EditSupplierView : BaseContentPage
    {
        public EditSupplierView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The pattern check skips the assignment when the binding context is null or of
            // another type.
            if (BindingContext is EditSupplierViewModel vm)
                vm.TitleView = TopTitleBtnView;
        }

        // 填完名称时生成拼音码
        void Entry_名称_Completed(object sender, EventArgs e)
        {
            ((EditSupplierViewModel)BindingContext).CreatePYM_Command.Execute(null);
        }
    }


    /// <summary>
    /// 采购折扣 is shown as a percentage but stored as a fraction, so loading multiplies it by 100 and
    /// saving divides it by 100.
    /// </summary>
    public class EditSupplierViewModel : ViewModelBase
    {
        #region 界面显示

        private Business.SupplierSave _supplier;
        public Business.SupplierSave Supplier
        {
            get { return _supplier; }
            set
            {
                _supplier = value;
                OnPropertyChanged("Supplier");
            }
        }

        private Business.SupplierType _supplierType;
        public Business.SupplierType SupplierType
        {
            get { return _supplierType; }
            set
            {
                _supplierType = value;
                OnPropertyChanged("SupplierType");
            }
        }

        private bool _isCreateNew;
        public bool IsCreateNew
        {
            get { return _isCreateNew; }
            set
            {
                _isCreateNew = value;
                OnPropertyChanged("IsCreateNew");
            }
        }

        /// <summary>
        /// Stays at its initial value in create mode; in edit mode it is copied from the loaded
        /// supplier's 供应商ID.
        /// </summary>
        private int _SupplierID;

        public int SupplierID
        {
            get { return _SupplierID; }
            set
            {
                _SupplierID = value;
                OnPropertyChanged("SupplierID");
            }
        }

        #endregion

        #region 默认付款方式

        private ObservableCollection<Business.FinanceZiChan> _默认付款方式List;
        public ObservableCollection<Business.FinanceZiChan> 默认付款方式List
        {
            get { return _默认付款方式List; }
            set
            {
                _默认付款方式List = value;
                OnPropertyChanged("默认付款方式List");
            }
        }

        private ObservableCollection<Business.SmallItems> _供应商分类List;
        public ObservableCollection<Business.SmallItems> 供应商分类List
        {
            get { return _供应商分类List; }
            set
            {
                _供应商分类List = value;
                OnPropertyChanged("供应商分类List");
            }
        }

        private Business.SmallItems _供应商分类_Now;
        public Business.SmallItems 供应商分类_Now
        {
            get { return _供应商分类_Now; }
            set
            {
                _供应商分类_Now = value;
                OnPropertyChanged("供应商分类_Now");
            }
        }

        private Business.FinanceZiChan _默认付款方式_Now;
        public Business.FinanceZiChan 默认付款方式_Now
        {
            get { return _默认付款方式_Now; }
            set
            {
                _默认付款方式_Now = value;
                OnPropertyChanged("默认付款方式_Now");
            }
        }     
        #endregion

        private bool _is_Have小资料编辑权;
        public bool is_Have小资料编辑权
        {
            get { return _is_Have小资料编辑权; }
            set
            {
                _is_Have小资料编辑权 = value;
                OnPropertyChanged("is_Have小资料编辑权");
            }
        }

        public override void InitializeAsync(object obj)
        {
            // The delete button is added before the create-mode branch below, so that branch can
            // hide it.
            MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeleteSupplier_Command));

            // Subscribes on each initialization; OnEvent_关闭页 undoes this.
            do_注册消息();

            供应商分类List = new ObservableCollection<SmallItems>();

            默认付款方式List = new ObservableCollection<Business.FinanceZiChan>();

            is_Have小资料编辑权 = Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料();


            var result供应商分类List = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.供应商分类, "");
            // On a failed query the method returns before Supplier is created, so a later save
            // shows the uninitialized-supplier message.
            if (!string.IsNullOrEmpty(result供应商分类List.ErrorMessage))
            {
                Toast(result供应商分类List.ErrorMessage);
                return;
            }
            if (result供应商分类List.Result_Data != null && result供应商分类List.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(供应商分类List, result供应商分类List.Result_Data);
            }



            var result付款方式 = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.供应商付款, SupplierID);
            if (!string.IsNullOrEmpty(result付款方式.ErrorMessage))
            {
                Toast(result付款方式.ErrorMessage);
                return;
            }

            if (result付款方式.Result_Data != null && result付款方式.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(默认付款方式List, result付款方式.Result_Data);
            }

            if (obj == null)
            {
                this.Supplier = new SupplierSave();
                // 100 means no discount on screen; Save turns it into 1.
                Supplier.采购折扣 = 100;
                this.IsCreateNew = true;

                // Create mode hides every menu button, including delete, since there is nothing
                // saved to remove.
                foreach (var item in MenubtnLists)
                {
                    item.Is_是否显示 = false;
                }

                //供应商姓名
                MessagingCenter.Send(this, "focusSupplierName");
            }
            else
            {
                this.IsCreateNew = false;
                // obj must be a boxed int here; any other type throws InvalidCastException.
                var supplierID = (int)obj;
                var result = Biz_所有业务.doc_供应商.Query_Supplier_byID(supplierID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return;
                }
                this.SupplierType = result.Result_Data.supplierType;
                this.Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierSave(result.Result_Data.supplier);
                // Stored as a fraction, e.g. 0.95 becomes 95 for editing.
                Supplier.采购折扣 = Supplier.采购折扣 * 100;
                SupplierID = Supplier.供应商ID;


                if (Supplier != null)
                {
                    // Looks up the saved 默认资产分类ID in the list loaded above, so that list must be
                    // filled first.
                    默认付款方式_Now = Biz_所有业务.finance_资金管理.GetFinanceZiChan(默认付款方式List, Supplier.默认资产分类ID);

                    //获取供应商分类
                    for (int i = 0; i < 供应商分类List.Count; i++)
                    {
                        // Matches by name, not by reference, and does not break, so with duplicate
                        // names the last match is selected.
                        if (供应商分类List[i].名称.Equals(Supplier.供应商分类))
                        {
                            供应商分类_Now = 供应商分类List[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存供应商
        /// </summary>
        public ICommand SaveSupplier_Command => new Command(async (obj) =>
        {
            if (Supplier == null)
            {
                Toast("供应商没有初始化,请重新打开窗口");
                return;
            }

            if (string.IsNullOrEmpty(Supplier.名称))
            {
                Toast("请输入供应商名称");
                return;
            }

            // A null selection leaves the supplier's current value in place.
            if (默认付款方式_Now != null)
            {
                Supplier.默认资产分类ID = 默认付款方式_Now.资产分类ID;
            }

            if (供应商分类_Now != null)
            {
                Supplier.供应商分类 = 供应商分类_Now.名称;
            }

            // Generated only when empty, so a code the user typed is kept.
            if (string.IsNullOrEmpty(Supplier.拼音码))
            {
                Supplier.拼音码 = ToolHepler.Get_拼音码(Supplier.名称);
            }

            // Converts the percentage back: 95 becomes 0.95.
            Supplier.采购折扣 = Supplier.采购折扣 / 100;
            var result = Biz_所有业务.doc_供应商.save_供应商(Supplier);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // Restores the percentage on failure, so the form shows 95 again and a second save
                // does not divide twice.
                Supplier.采购折扣 = Supplier.采购折扣 * 100;
                Toast(result.ErrorMessage);
                return;
            }

            MessagingCenter.Send(this, "RefreshSupplierList");
            await Service_界面跳转.CloseWindows();
        });

        /// <summary>
        /// 获取拼音码命令
        /// </summary>
        public ICommand CreatePYM_Command => new Command(async (obj) =>
        {
            // Without a name there is nothing to convert, and any existing code is left unchanged.
            if (string.IsNullOrEmpty(Supplier.名称))
            {
                return;
            }
            Supplier.拼音码 = ToolHepler.Get_拼音码(Supplier.名称);
        });


        /// <summary>
        /// 删除图标
        /// </summary>
        public ICommand DeleteSupplier_Command => new Command(async (obj) =>
        {
            // Does nothing for a new supplier; its delete button is hidden anyway.
            if (!IsCreateNew)
            {
                if (Supplier == null)
                {
                    Toast("供应商没有初始化,请重新打开窗口");
                    return;
                }

                // Deletion only goes ahead if the user confirms.
                if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                {
                    return;
                }

                var result = Biz_所有业务.doc_供应商.delete_供应商(Supplier.供应商ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return;
                }

                // The list page reloads on this message, the same as after a save.
                MessagingCenter.Send(this, "RefreshSupplierList");
                Service_界面跳转.CloseWindows();
            }
        });

        /// <summary>
        /// 打开修改供应商分类的编辑界面
        /// </summary>
        public ICommand EditSupplierType_Command => new Command(async (obj) =>
        {
            await Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.供应商分类, false, "供应商分类");
        });

        //重新加载供应商分类信息
        public ICommand Refresh供应商分类_Command => new Command(async (obj) =>
        {
            // Kept before Clear so the choice can be found again by name, because the reloaded
            // list holds new objects.
            var edit_供应商分类_Now = 供应商分类_Now;

            供应商分类List.Clear();


            var result供应商分类List = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.供应商分类, "");
            if (!string.IsNullOrEmpty(result供应商分类List.ErrorMessage))
            {
                Toast(result供应商分类List.ErrorMessage);
                return;
            }
            ToolHepler.AddRange(供应商分类List, result供应商分类List.Result_Data);
            if (edit_供应商分类_Now != null)
            {
                //获取供应商分类
                for (int i = 0; i < 供应商分类List.Count; i++)
                {
                    // Same name match as in InitializeAsync. If no name matches, 供应商分类_Now keeps
                    // its previous object.
                    if (供应商分类List[i].名称.Equals(edit_供应商分类_Now.名称))
                    {
                        供应商分类_Now = 供应商分类List[i];
                    }
                }
            }

        });


        void do_注销消息()
        {
            // Message names and sender type must match the subscriptions in do_注册消息, or the
            // handlers stay registered.
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");
        }

        void do_注册消息()
        {
            //删除小资料
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", async (sender) =>
            {
                // Both messages trigger the same full category reload, whichever item changed.
                Refresh供应商分类_Command.Execute(null);
            });
            //修改小资料
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", async (sender) =>
            {
                Refresh供应商分类_Command.Execute(null);
            });
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            // Unsubscribing here stops the handlers from reloading categories for a page that has
            // closed.
            return true;
        }

    }
}

/*
 * Backs the page that edits one operator and that operator's menu and business rights.
 * InitializeAsync takes an Operator to edit, or null to create a new one. For an existing operator
 * it keeps a snapshot of the fields, builds the rights lists from the shared menu catalogue, and
 * marks each right from the stored ones. SwitchList sorts rights into the seven bound List_
 * collections, sets the list heights and records List初始数据 as the baseline. SaveOperator_Command
 * saves the fields when IsModifyData sees a change, saves the rights when any IsShowMain differs
 * from that baseline, and closes the page on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// View model for the operator edit page. Its state is filled by InitializeAsync, and the
    /// commands read it when the page invokes them.
    /// </summary>
    public class EditOperatorViewModel : ViewModelBase
    {
        /// <summary>
        /// Backs IsOpenRight, which Switch_RightManager_Command sets to true only for an existing
        /// operator.
        /// </summary>
        bool _IsOpenRight;
        public ICommand SaveOperator_Command
        {
            get
            { 
                // The string parameter is ignored. Field changes are saved first and rights
                // changes second, and result holds whichever save ran last.
                return new Command<string>(async (msg) =>
                {
                    // Suffix added to the success toast; it is set only when a rights save is
                    // sent.
                    string Message = "";
                    BizResult<bool> result = null;
                    // A null or empty name stops the save before any call. A name made only of
                    // spaces passes this check.
                    if (OperatorData.姓名 == null || OperatorData.姓名.Equals(""))
                    {
                        this.Toast("请填写操作员姓名！");
                        return;
                    }
                    // For a new operator there is no snapshot, so IsModifyData returns true and
                    // the fields are always sent.
                    if (IsModifyData())
                    {
                        SaveOperator p = new SaveOperator();
                        p.备注 = this.OperatorData.备注;
                        p.姓名 = this.OperatorData.姓名;
                        p.操作员ID = this.OperatorData.操作员ID;
                        // An empty or missing 是否停用 is sent as "否", so the stored flag is never
                        // blank.
                        p.是否停用 = string.IsNullOrEmpty(OperatorData.是否停用) ? "否" : OperatorData.是否停用;
                        p.联系方式 = this.OperatorData.联系方式;
                        p.销售优惠限额 = this.OperatorData.销售优惠限额;
                        // Gender comes from Genders_Now, the picker's value, not from
                        // OperatorData.性别. IsModifyData compares the same value.
                        p.性别 = this.Genders_Now;
                        result = Biz_所有业务.sys_操作员.Save_操作员(p);
                    }

                    // Rights are only compared and saved for an existing operator; a new one has
                    // no loaded rights lists, and Switch_RightManager_Command refuses to open
                    // them. A failed operator save is reported below and the rights are not sent.
                    if (IsCreateNew == false && (result == null || result.Result_Data))
                    {
                        // Gathers the live items from all seven groups. These are the objects the
                        // page toggles.
                        ObservableCollection<MenuButtonRight> AlertList = new ObservableCollection<MenuButtonRight>();
                        AlertList.AddRange(List_业务);
                        AlertList.AddRange(List_其他);
                        AlertList.AddRange(List_库存);
                        AlertList.AddRange(List_财务);
                        AlertList.AddRange(List_采购);
                        AlertList.AddRange(List_资料);
                        AlertList.AddRange(List_销售);

                        // Pairs each baseline item with the live items that share its
                        // ServiceRightID. Baseline items with no live match come through as null
                        // and are then dropped. Only live items whose IsShowMain differs from the
                        // baseline are kept. Example: baseline ID 12 false and live ID 12 true
                        // gives one changed item.
                        var Changeed = List初始数据.GroupJoin(AlertList, AllListItem => AllListItem.ServiceRightID,
                        NewAllListItem => NewAllListItem.ServiceRightID, (AllListItem, tt) => new { AllListItem, tt })
                        .SelectMany(e => e.tt.DefaultIfEmpty(), (e, NewAllListItem) => new { e, NewAllListItem })
                        .Where(e => e.NewAllListItem != null && e.NewAllListItem.IsShowMain != e.e.AllListItem.IsShowMain).Select(e => e.NewAllListItem).ToList();
                        // Any single change causes the whole set to be sent, not just the changed
                        // items.
                        if (Changeed != null && Changeed.Count > 0)
                        {
                            ObservableCollection<Save_OperatorRight> Lists = new ObservableCollection<Save_OperatorRight>();
                            // Every live right is sent with its current IsShowMain. Example: seven
                            // rights with one toggled still sends seven entries.
                            foreach (MenuButtonRight item in AlertList)
                            {
                                Save_OperatorRight new_Save_OperatorRight = new Save_OperatorRight();
                                new_Save_OperatorRight.Is是否有权限 = item.IsShowMain;
                                new_Save_OperatorRight.权限ID = item.ServiceRightID;
                                Lists.Add(new_Save_OperatorRight);
                            }
                            // The operator save, if any, succeeded; the checks below now see the
                            // rights save.
                            result = Biz_所有业务.sys_操作员.Save_操作员权限(OperatorData.操作员ID, Lists);
                            Message = "修改的权限下次登录后生效";
                        }
                    }
                    // A null result means the field save was skipped and no right changed, so
                    // nothing was sent.
                    if (result == null)
                    {
                        this.Toast("没有需要保存的");
                        return;
                    }
                    // An error message takes precedence over Result_Data.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data == false)
                    {
                        this.Toast("保存失败");
                        return;
                    }

                    // Broadcasts RefreshOperatorList before closing the window, so any subscriber
                    // can reload its list.
                    Toast("保存成功!" + Message);
                    MessagingCenter.Send<EditOperatorViewModel>(this, "RefreshOperatorList");
                    await Service_界面跳转.CloseWindows();

                });
            }
        } 

        public ICommand EmptyPassWord_Command
        {
            get
            { 
                // Runs from the action sheet in OnEvent_请求弹出菜单列表, which is not offered for a new
                // operator.
                return new Command<string>(async (msg) =>
                {
                    BizResult<bool> result = Biz_所有业务.sys_操作员.Set_操作员密码为空(OperatorData.操作员ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }
                    // If Result_Data is false and there is no error text, no toast is shown, but
                    // the refresh message is still sent and the window still closes.
                    if (result.Result_Data == true)
                    {
                        this.Toast("置空成功");

                    }
                    MessagingCenter.Send<EditOperatorViewModel>(this, "RefreshOperatorList");
                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public ICommand Switch_RightManager_Command
        {
            get
            {
                // The parameter is ignored. The command only changes IsOpenRight, and the view
                // reacts to that.
                return new Command<Object>(async (obj) =>
                {
                    if (IsCreateNew)
                    {
                        this.Toast("操作员新增完毕后才可设置权限");
                        return;
                    }
                    this.IsOpenRight = true;
                });
            }
        }


        public bool IsOpenRight
        {
            get { return _IsOpenRight; }
            set
            {
                _IsOpenRight = value;
                this.OnPropertyChanged("IsOpenRight");
            }
        }

        bool _IsChangeData;
        /// <summary>
        /// Set to true by the OperatorData, Genders_Now and InitGenders_Now setters.
        /// InitializeAsync clears it after loading, so only later reassignments leave it true.
        /// Editing fields inside OperatorData does not touch it here.
        /// </summary>
        public bool IsChangeData
        {
            get { return _IsChangeData; }
            set
            {
                _IsChangeData = value;
                this.OnPropertyChanged("IsChangeData");
            }
        }

        ObservableCollection<MenuButtonRight> _List初始数据;
        /// <summary>
        /// Baseline of rights, replaced on each SwitchList. SaveOperator_Command compares its
        /// IsShowMain values by ServiceRightID against the live lists to detect rights changes.
        /// </summary>
        public ObservableCollection<MenuButtonRight> List初始数据
        {
            get { return _List初始数据; }
            set
            {
                _List初始数据 = value;
                this.OnPropertyChanged("List初始数据");
            }
        }

        Operator _OperatorData初始数据;
        /// <summary>
        /// Snapshot of the operator taken in InitializeAsync. It stays null for a new operator,
        /// which makes IsModifyData return true.
        /// </summary>
        public Operator OperatorData初始数据
        {
            get { return _OperatorData初始数据; }
            set
            {
                _OperatorData初始数据 = value;
                this.OnPropertyChanged("OperatorData初始数据");
            }
        }


        ObservableCollection<String> _Genders;
        public ObservableCollection<String> Genders
        {
            get { return _Genders; }
            set
            {
                _Genders = value;
                this.OnPropertyChanged("Genders");
            }
        }

        string _InitGenders_Now;
        public string InitGenders_Now
        {
            get { return _InitGenders_Now; }
            set
            {
                _InitGenders_Now = value;
                this.OnPropertyChanged("InitGenders_Now");
                IsChangeData = true;
            }
        }

        string _Genders_Now;
        /// <summary>
        /// Also raises IsChangeData. InitializeAsync sets this twice, to the default and then to
        /// the operator's 性别, before clearing IsChangeData.
        /// </summary>
        public string Genders_Now
        {
            get { return _Genders_Now; }
            set
            {
                _Genders_Now = value;
                this.OnPropertyChanged("Genders_Now");
                IsChangeData = true;
            }
        }

        Operator _OperatorData;
        public Operator OperatorData
        {
            get { return _OperatorData; }
            set
            {
                _OperatorData = value;
                this.OnPropertyChanged("OperatorData");
                IsChangeData = true;
            }
        }

        bool _IsCreateNew;
        public bool IsCreateNew
        {
            get { return _IsCreateNew; }
            set
            {
                _IsCreateNew = value;
                this.OnPropertyChanged("IsCreateNew");
            }
        }

        bool _IsHaveOperatorRight;
        /// <summary>
        /// Set only for an existing operator, from the rights check in InitializeAsync. For a new
        /// operator it keeps its default of false.
        /// </summary>
        public bool IsHaveOperatorRight
        {
            get { return _IsHaveOperatorRight; }
            set
            {
                _IsHaveOperatorRight = value;
                this.OnPropertyChanged("IsHaveOperatorRight");
            }
        }

        /// <summary>
        /// A non-null navigationData is the operator to edit; null starts a new operator. Operator
        /// fields are set right away, but the rights lists are built later on the main thread.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            #region 初始化参数
            Genders = new ObservableCollection<string>() { "男", "女" };
            // Default gender is the first entry. An existing operator's 性别 replaces it below.
            this.Genders_Now = Genders[0];

            if (navigationData != null)
            {
                ObservableCollection<Operator> data1 = new ObservableCollection<Operator>();
                this.OperatorData = navigationData as Operator;
                if (this.OperatorData != null)
                {
                    data1.Add(this.OperatorData);
                }
                // Wraps the operator in a one-item list before passing it through JsonUtil.Copy.
                // Item 0 becomes the snapshot that IsModifyData compares against.
                IList<Operator> copy = JsonUtil.Copy<IList<Operator>>(data1);
                this.OperatorData初始数据 = copy[0];

                this.Genders_Now = OperatorData.性别;

                // Must exist before the queued task runs, because SwitchList clears it first.
                List初始数据 = new ObservableCollection<MenuButtonRight>();
                IsCreateNew = false;
                IsHaveOperatorRight = Biz_所有业务.sys_操作员.isHaveRight_菜单_操作员权限管理();
                // The menu list copy and the rights query are queued on the UI thread, which
                // the bound List_ collections belong to.
                var 初始化Task = new Task(() =>
                {

                    // Starts from a JsonUtil.Copy of the shared catalogue, so the merges and
                    // IsShowMain changes below work on that copy.
                    IList<MenuButtonRight> CopyData = JsonUtil.Copy<IList<MenuButtonRight>>(Biz_操作员和权限.Instance.AllMenuButtonRight);
                    ObservableCollection<MenuButtonRight> CopyData2 = new ObservableCollection<MenuButtonRight>();
                    CopyData2.AddRange(CopyData);
                    Dictionary<int, MenuButtonRight> tempDic = new Dictionary<int, MenuButtonRight>();

                    foreach (var item in CopyData2)
                    {
                        // Items with ServiceRightID 0 are left out of the rights lists.
                        if (item.ServiceRightID == 0)
                            continue;
                        if (!tempDic.ContainsKey(item.ServiceRightID))
                        {
                            tempDic.Add(item.ServiceRightID, item);
                        }
                        else
                        {
                            // Items that share an ID are merged into the first one by joining
                            // titles. Example: two items with ID 7, titled A and B, become one
                            // item titled A/B.
                            MenuButtonRight temp = tempDic[item.ServiceRightID];
                            temp.Title = temp.Title + "/" + item.Title;
                        }
                    }
                    CopyData2.Clear();
                    foreach (var item in tempDic)
                    {
                        CopyData2.Add(item.Value);
                    }
                    // Fresh collections are needed because SwitchList clears each of them and
                    // would fail on null.
                    List_销售 = new ObservableCollection<MenuButtonRight>();
                    List_资料 = new ObservableCollection<MenuButtonRight>();
                    List_采购 = new ObservableCollection<MenuButtonRight>();
                    List_财务 = new ObservableCollection<MenuButtonRight>();
                    List_库存 = new ObservableCollection<MenuButtonRight>();
                    List_其他 = new ObservableCollection<MenuButtonRight>();
                    List_业务 = new ObservableCollection<MenuButtonRight>();
                    // First pass sorts the merged catalogue. InitRightList then sets IsShowMain
                    // from the database and sorts again.
                    SwitchList(CopyData2);
                    InitRightList();
                });

                Device.BeginInvokeOnMainThread(初始化Task.RunSynchronously);
            }
            else
            {
                this.OperatorData = new Business.Operator();
                IsCreateNew = true;
            }
            // The page menu, which offers clearing the password, is hidden while creating an
            // operator.
            this.IsShowMenu = !IsCreateNew;
            // Clears the flag raised by the setters above, so loading alone does not count as a
            // change.
            IsChangeData = false;
            #endregion


        }

        /// <summary>
        /// No menu for a new operator. Otherwise it shows an action sheet with one option that runs
        /// EmptyPassWord_Command.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            if (IsCreateNew)
                return;
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption("密码置空", () =>
            {
                this.EmptyPassWord_Command.Execute(null);
            }));
        }

        double _Height_资料List;
        double _Height_销售List;
        double _Height_采购List;
        double _Height_财务List;
        double _Height_库存List;
        double _Height_其他List;

        /// <summary>
        /// This and the other Height_ properties are set only by SwitchList, as item count times
        /// 35. List_业务 has no height property.
        /// </summary>
        public double Height_资料List
        {
            get { return _Height_资料List; }
            set
            {
                _Height_资料List = value;
                OnPropertyChanged("Height_资料List");
            }
        }

        public double Height_销售List
        {
            get { return _Height_销售List; }
            set
            {
                _Height_销售List = value;
                OnPropertyChanged("Height_销售List");
            }
        }

        public double Height_采购List
        {
            get { return _Height_采购List; }
            set
            {
                _Height_采购List = value;
                OnPropertyChanged("Height_采购List");
            }
        }
        public double Height_财务List
        {
            get { return _Height_财务List; }
            set
            {
                _Height_财务List = value;
                OnPropertyChanged("Height_财务List");
            }
        }
        public double Height_库存List
        {
            get { return _Height_库存List; }
            set
            {
                _Height_库存List = value;
                OnPropertyChanged("Height_库存List");
            }
        }
        public double Height_其他List
        {
            get { return _Height_其他List; }
            set
            {
                _Height_其他List = value;
                OnPropertyChanged("Height_其他List");
            }
        }



        ObservableCollection<MenuButtonRight> _List_采购;
        ObservableCollection<MenuButtonRight> _List_销售;
        ObservableCollection<MenuButtonRight> _List_库存;
        ObservableCollection<MenuButtonRight> _List_财务;
        ObservableCollection<MenuButtonRight> _List_其他;
        ObservableCollection<MenuButtonRight> _List_业务;
        ObservableCollection<MenuButtonRight> _List_资料;

        /// <summary>
        /// This and the other List_ collections are bound to the page. SwitchList fills them, and
        /// the save command reads each item's IsShowMain.
        /// </summary>
        public ObservableCollection<MenuButtonRight> List_采购
        {
            get { return _List_采购; }
            set
            {
                _List_采购 = value;
                OnPropertyChanged("List_采购");
            }
        }
        public ObservableCollection<MenuButtonRight> List_销售
        {
            get { return _List_销售; }
            set
            {
                _List_销售 = value;
                OnPropertyChanged("List_销售");
            }
        }
        public ObservableCollection<MenuButtonRight> List_库存
        {
            get { return _List_库存; }
            set
            {
                _List_库存 = value;
                OnPropertyChanged("List_库存");
            }
        }
        public ObservableCollection<MenuButtonRight> List_财务
        {
            get { return _List_财务; }
            set
            {
                _List_财务 = value;
                OnPropertyChanged("List_财务");
            }
        }
        public ObservableCollection<MenuButtonRight> List_其他
        {
            get { return _List_其他; }
            set
            {
                _List_其他 = value;
                OnPropertyChanged("List_其他");
            }
        }
        public ObservableCollection<MenuButtonRight> List_业务
        {
            get { return _List_业务; }
            set
            {
                _List_业务 = value;
                OnPropertyChanged("List_业务");
            }
        }
        public ObservableCollection<MenuButtonRight> List_资料
        {
            get { return _List_资料; }
            set
            {
                _List_资料 = value;
                OnPropertyChanged("List_资料");
            }
        }


        /// <summary>
        /// Marks each listed right from the operator's stored rights. If the query reports an
        /// error, it toasts and returns, and the lists keep the IsShowMain values from the
        /// catalogue copy.
        /// </summary>
        public void InitRightList()
        {
            var QueryResult = Biz_所有业务.sys_操作员.Query_操作员权限(OperatorData.操作员ID);
            if (!string.IsNullOrEmpty(QueryResult.ErrorMessage))
            {
                this.Toast(QueryResult.ErrorMessage);
                return;
            }
            IList<OperatorRight> DbData = QueryResult.Result_Data;
            if (DbData == null)
            {
                // No stored rights means every right is marked off.
                DbData = new List<OperatorRight>();
            }
            // Collects the items into a separate collection, because SwitchList clears the List_
            // collections it would otherwise be reading from.
            ObservableCollection<MenuButtonRight> CopyAlert = new ObservableCollection<MenuButtonRight>();
            CopyAlert.AddRange(List_业务);
            CopyAlert.AddRange(List_其他);
            CopyAlert.AddRange(List_库存);
            CopyAlert.AddRange(List_财务);
            CopyAlert.AddRange(List_采购);
            CopyAlert.AddRange(List_资料);
            CopyAlert.AddRange(List_销售);

            foreach (var item in CopyAlert)
            {
                // A non-null match in DbData for the item's ServiceRightID turns the right on;
                // otherwise it is turned off.
                if (Biz_所有业务.sys_操作员.Query_操作员权限(item.ServiceRightID, DbData) != null)
                {
                    item.IsShowMain = true;
                }
                else
                {
                    item.IsShowMain = false;
                }
            }
            // Regroups the same items and resets the baseline, so it now holds only items that
            // landed in a List_ collection.
            SwitchList(CopyAlert);
        }

        /// <summary>
        /// Clears all groups and the baseline, then routes each item by its kind and, for 菜单 items,
        /// by ButtonType2. Items matching no case are dropped from the lists but are still copied
        /// into the baseline.
        /// </summary>
        private void SwitchList(IList<MenuButtonRight> menubuttonRight)
        {
            List初始数据.Clear();
            List_资料.Clear();
            List_销售.Clear();
            List_采购.Clear();
            List_财务.Clear();
            List_库存.Clear();
            List_其他.Clear();
            List_业务.Clear();
            for (int i = 0; i < menubuttonRight.Count; i++)
            {
                var item = menubuttonRight[i];
                switch (item.MenuButton_菜单或业务)
                {
                    case MenuButton_菜单或业务.菜单:
                        switch (item.ButtonType2)
                        {
                            case MenuButtonType2.资料管理:
                                List_资料.Add(item);
                                break;
                            case MenuButtonType2.销售商务:
                                List_销售.Add(item);
                                break;
                            case MenuButtonType2.采购单据:
                                List_采购.Add(item);
                                break;
                            case MenuButtonType2.财务管理:
                                List_财务.Add(item);
                                break;
                            case MenuButtonType2.库存管理:
                                List_库存.Add(item);
                                break;
                            case MenuButtonType2.其他业务:
                                List_其他.Add(item);
                                break;
                            default:
                                break;
                        }
                        break;
                    case MenuButton_菜单或业务.业务:
                        // Every 业务 item goes to one list whatever its ButtonType2.
                        List_业务.Add(item);
                        break;
                    default:
                        break;
                }
            }
            // Each row is allotted 35. Example: four 资料管理 items give a height of 140.
            Height_资料List = List_资料.Count * 35;
            Height_销售List = List_销售.Count * 35;
            Height_采购List = List_采购.Count * 35;
            Height_财务List = List_财务.Count * 35;
            Height_库存List = List_库存.Count * 35;
            Height_其他List = List_其他.Count * 35;

            // The baseline is a JsonUtil.Copy of the input list taken after grouping. The save
            // command compares the live items' IsShowMain against it.
            List初始数据.AddRange(JsonUtil.Copy<IList<MenuButtonRight>>(menubuttonRight));
        }



        /// <summary>
        /// True when any saved operator field, or the chosen gender, differs from the loaded
        /// snapshot; with no snapshot, as for a new operator, it is always true. Name, contact,
        /// notes and disabled flag are compared as texts, a missing one equal to an empty one.
        /// </summary>
        public bool IsModifyData()
        {
            if (OperatorData初始数据 == null)
                return true;
            if ((OperatorData.姓名 ?? "") != (OperatorData初始数据.姓名 ?? ""))
                return true;
            if ((OperatorData.联系方式 ?? "") != (OperatorData初始数据.联系方式 ?? ""))
                return true;
            // The sales discount limit is compared directly, with no null-to-empty mapping.
            if (OperatorData.销售优惠限额 != OperatorData初始数据.销售优惠限额)
                return true;
            if ((OperatorData.备注 ?? "") != (OperatorData初始数据.备注 ?? ""))
                return true;
            if ((OperatorData.是否停用 ?? "") != (OperatorData初始数据.是否停用 ?? ""))
                return true;
            // Uses Genders_Now, the value the save command writes, rather than OperatorData.性别.
            if (!Genders_Now.Equals(OperatorData初始数据.性别))
                return true;
            return false;
        }


    }

}

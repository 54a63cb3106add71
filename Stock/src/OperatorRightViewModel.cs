/*
 * Lets a user pick an operator and switch that operator's menu and business rights on or off, then
 * save them. InitializeAsync subscribes to the operator-selection message, opens the selection
 * dialog if no operator is set, and on a background task loads the full menu catalogue into seven
 * category lists through SwitchList. When an operator arrives, its saved rights set each item's
 * IsShowMain flag. The save command then turns every item in all seven lists into a right record
 * and sends it for that operator.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Business;

namespace Stock
{
    public class OperatorRightViewModel : ViewModelBase
    {
        /// <summary>
        /// Row heights for the category lists, each set to the list's item count times 30 once the
        /// catalogue is loaded.
        /// </summary>
        private double _Height_资料List;
        private double _Height_销售List;
        private double _Height_采购List;
        private double _Height_财务List;
        private double _Height_库存List;
        private double _Height_其他List;
        ObservableCollection<MenuButtonRight> _List_采购;
        ObservableCollection<MenuButtonRight> _List_销售;
        ObservableCollection<MenuButtonRight> _List_库存;
        ObservableCollection<MenuButtonRight> _List_财务;
        ObservableCollection<MenuButtonRight> _List_其他;
        ObservableCollection<MenuButtonRight> _List_业务;
        ObservableCollection<MenuButtonRight> _List_资料;
        Operator _ChooseOperator;
        /// <summary>
        /// Set to true once a non-null operator arrives through the selection message and never
        /// reset here.
        /// </summary>
        bool _IsChooseOperator;

        /// <summary>
        /// Every read of this property builds a new Command. Each menu item's IsShowMain flag is
        /// stored as whether the operator has that right.
        /// </summary>
        public ICommand SaveOperatorRight_Command => new Command<string>(async (string msg) =>
        {
            if (this.ChooseOperator == null)
            {
                this.Toast("请先选择操作员！");
                return;
            }

            // The seven lists are merged so that one record is sent per item, ticked or not.
            ObservableCollection<MenuButtonRight> all = new ObservableCollection<MenuButtonRight>();
            all.AddRange(List_业务);
            all.AddRange(List_其他);
            all.AddRange(List_库存);
            all.AddRange(List_财务);
            all.AddRange(List_采购);
            all.AddRange(List_资料);
            all.AddRange(List_销售);

            var list = new ObservableCollection<Save_OperatorRight>();
            foreach (var item in all)
            {
                var save_OperatorRight = new Save_OperatorRight();
                save_OperatorRight.Is是否有权限 = item.IsShowMain;
                save_OperatorRight.权限ID = item.ServiceRightID;
                list.Add(save_OperatorRight);
            }

            var josnurl = Biz_所有业务.sys_操作员.Save_操作员权限(ChooseOperator.操作员ID, list);
            // A non-empty ErrorMessage counts as failure, so the window stays open with the user's
            // changes still in place.
            if (!string.IsNullOrEmpty(josnurl.ErrorMessage))
            {
                Toast(josnurl.ErrorMessage);
                return;
            }

            // The window closes only after a save with no error message.
            Toast("保存成功！下次登录后生效！");
            await Service_界面跳转.CloseWindows();
        });

        public ICommand ChooseOperator_Command => new Command<string>(async (string msg) =>
        {
            // The chosen operator comes back through the "SelectOperator" message handled in
            // do_接收消息, not through a return value.
            Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectOperatorViewModel), null, "选择操作员");
        });

        public double Height_资料List { get => _Height_资料List; set { _Height_资料List = value; this.OnPropertyChanged("Height_资料List"); } }

        public double Height_销售List { get => _Height_销售List; set { _Height_销售List = value; this.OnPropertyChanged("Height_销售List"); } }

        public double Height_采购List { get => _Height_采购List; set { _Height_采购List = value; this.OnPropertyChanged("Height_采购List"); } }

        public double Height_财务List { get => _Height_财务List; set { _Height_财务List = value; this.OnPropertyChanged("Height_财务List"); } }

        public double Height_库存List { get => _Height_库存List; set { _Height_库存List = value; this.OnPropertyChanged("Height_库存List"); } }

        public double Height_其他List { get => _Height_其他List; set { _Height_其他List = value; this.OnPropertyChanged("Height_其他List"); } }

        public ObservableCollection<MenuButtonRight> List_采购 { get => _List_采购; set { _List_采购 = value; this.OnPropertyChanged("List_采购"); } }

        public ObservableCollection<MenuButtonRight> List_销售 { get => _List_销售; set { _List_销售 = value; this.OnPropertyChanged("List_销售"); } }

        public ObservableCollection<MenuButtonRight> List_库存 { get => _List_库存; set { _List_库存 = value; this.OnPropertyChanged("List_库存"); } }

        public ObservableCollection<MenuButtonRight> List_财务 { get => _List_财务; set { _List_财务 = value; this.OnPropertyChanged("List_财务"); } }

        public ObservableCollection<MenuButtonRight> List_其他 { get => _List_其他; set { _List_其他 = value; this.OnPropertyChanged("List_其他"); } }

        public ObservableCollection<MenuButtonRight> List_业务 { get => _List_业务; set { _List_业务 = value; this.OnPropertyChanged("List_业务"); } }

        public ObservableCollection<MenuButtonRight> List_资料 { get => _List_资料; set { _List_资料 = value; this.OnPropertyChanged("List_资料"); } }

        public Operator ChooseOperator { get => _ChooseOperator; set { _ChooseOperator = value; this.OnPropertyChanged("ChooseOperator"); } }

        public bool IsChooseOperator { get => _IsChooseOperator; set { _IsChooseOperator = value; this.OnPropertyChanged("IsChooseOperator"); } }

        /// <summary>
        /// Subscribes this instance to "SelectOperator" messages. OnEvent_关闭页 removes the same
        /// subscription when the page closes.
        /// </summary>
        private void do_接收消息()
        {
            MessagingCenter.Subscribe<SelectOperatorViewModel, Operator>(this, "SelectOperator", async (sender, arg) =>
            {
                // A null operator, such as when selection produces none, leaves the current
                // operator and flags unchanged.
                if (arg == null) { return; }

                this.ChooseOperator = arg;
                this.IsChooseOperator = true;

                // - 获得操作员权限
                var josnurl = Biz_所有业务.sys_操作员.Query_操作员权限(ChooseOperator.操作员ID);

                if (!string.IsNullOrEmpty(josnurl.ErrorMessage))
                {
                    Toast(josnurl.ErrorMessage);
                    return;
                }

                var operatorRights = josnurl.Result_Data;
                // A null result is treated as no rights, so every item below ends up unticked.
                if (operatorRights == null) { operatorRights = new List<OperatorRight>(); }

                // A separate collection holds the items because SwitchList clears the seven lists
                // before it refills them from its argument. Passing one of those lists directly
                // would empty it.
                ObservableCollection<MenuButtonRight> all = new ObservableCollection<MenuButtonRight>();
                all.AddRange(List_业务);
                all.AddRange(List_其他);
                all.AddRange(List_库存);
                all.AddRange(List_财务);
                all.AddRange(List_采购);
                all.AddRange(List_资料);
                all.AddRange(List_销售);

                foreach (var menu in all)
                {
                    // A non-null result from this lookup is taken as the operator holding that
                    // right.
                    if (Biz_所有业务.sys_操作员.Query_操作员权限(menu.ServiceRightID, operatorRights) != null)
                    {
                        menu.IsShowMain = true;
                    }
                    else
                    {
                        menu.IsShowMain = false;
                    }
                }
                SwitchList(all);
            });
        }

        /// <summary>
        /// Subscription happens before the selection dialog opens, so the selection message is
        /// caught when it arrives.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            do_接收消息();
            if (ChooseOperator == null)
            {
                this.ChooseOperator_Command.Execute(null);
            }

            // The catalogue is copied and sorted on a background task, so this method returns
            // before the lists exist.
            Task _task = new Task(() =>
            {
                // The shared catalogue is copied first, so merging titles and changing flags here
                // leaves the original objects alone.
                var jsonModel = JsonUtil.Copy<IList<MenuButtonRight>>(Biz_操作员和权限.Instance.AllMenuButtonRight);

                ObservableCollection<MenuButtonRight> _List_MenuButton = new ObservableCollection<MenuButtonRight>();
                _List_MenuButton.AddRange(jsonModel);

                Dictionary<int, MenuButtonRight> dic = new Dictionary<int, MenuButtonRight>();
                foreach (var item in _List_MenuButton)
                {
                    // Items with ServiceRightID 0 are dropped. When several items share an ID,
                    // only the first is kept and the other titles are appended to it. For example,
                    // "A" and then "B" with ID 5 become one item titled "A/B".
                    if (item.ServiceRightID != 0)
                    {
                        if (!dic.ContainsKey(item.ServiceRightID))
                        {
                            dic.Add(item.ServiceRightID, item);
                        }
                        else
                        {
                            var v = dic[item.ServiceRightID];
                            v.Title = v.Title + "/" + item.Title;
                        }
                    }
                }

                _List_MenuButton.Clear();
                foreach (var item in dic)
                {
                    _List_MenuButton.Add(item.Value);
                }
                // Each list must exist before SwitchList runs, because SwitchList calls Clear on
                // every one of them.
                List_销售 = new ObservableCollection<MenuButtonRight>() { };
                List_资料 = new ObservableCollection<MenuButtonRight>() { };
                List_采购 = new ObservableCollection<MenuButtonRight>() { };
                List_财务 = new ObservableCollection<MenuButtonRight>() { };
                List_库存 = new ObservableCollection<MenuButtonRight>() { };
                List_其他 = new ObservableCollection<MenuButtonRight>() { };
                List_业务 = new ObservableCollection<MenuButtonRight>() { };
                SwitchList(_List_MenuButton);
                // For example, 4 items under 资料 give a height of 120.
                Height_资料List = List_资料.Count * 30;
                Height_销售List = List_销售.Count * 30;
                Height_采购List = List_采购.Count * 30;
                Height_财务List = List_财务.Count * 30;
                Height_库存List = List_库存.Count * 30;
                Height_其他List = List_其他.Count * 30;
            });
            _task.Start();
        }

        /// <summary>
        /// Removes the "SelectOperator" handler before the base close logic runs, so a later
        /// selection no longer updates this instance.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<SelectOperatorViewModel, Operator>(this, "SelectOperator");

            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Rebuilds all seven lists from the given items. 菜单 items go to the list that matches
        /// their ButtonType2, and 业务 items go to List_业务. Items whose kind or ButtonType2 matches
        /// no case are left out.
        /// </summary>
        private void SwitchList(IList<MenuButtonRight> menubuttonRight)
        {
            this.List_资料.Clear();
            this.List_销售.Clear();
            this.List_采购.Clear();
            this.List_财务.Clear();
            this.List_库存.Clear();
            this.List_其他.Clear();
            this.List_业务.Clear();

            for (int i = 0; i < menubuttonRight.Count; i++)
            {
                var model = menubuttonRight[i];
                switch (model.MenuButton_菜单或业务)
                {
                    case MenuButton_菜单或业务.菜单:
                        switch (model.ButtonType2)//乱序拼接
                        {
                            case MenuButtonType2.资料管理:
                                List_资料.Add(model);
                                break;
                            case MenuButtonType2.销售商务:
                                List_销售.Add(model);
                                break;
                            case MenuButtonType2.采购单据:
                                List_采购.Add(model);
                                break;
                            case MenuButtonType2.财务管理:
                                List_财务.Add(model);
                                break;
                            case MenuButtonType2.库存管理:
                                List_库存.Add(model);
                                break;
                            case MenuButtonType2.其他业务:
                                List_其他.Add(model);
                                break;
                        }
                        break;
                    case MenuButton_菜单或业务.业务:
                        List_业务.Add(model);
                        break;
                }
            }
        }
    }
}

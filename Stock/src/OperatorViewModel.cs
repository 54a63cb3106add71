/*
 * Backs an operator list screen. A query by name and enable-state filter fills Operators, and each
 * entry gets an avatar key from its disabled flag and gender. Disabled entries are then moved
 * after enabled ones, and the list is broadcast under "RefreshOperatorActivity". InitializeAsync
 * sets up the menu buttons, the filter options and a subscription, then runs the first refresh.
 * The edit screen sends "RefreshOperatorList" to trigger another refresh, and closing the page
 * drops that subscription.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class OperatorViewModel : ViewModelBase
    {
        public ICommand RefreshOperator_Command
        {
            get
            {
                // Each read of the property builds a new Command, and the filter values are read
                // only when it executes, so OperatorName and OperatorTypes_Now must be set before
                // Execute.
                return new Command<object>(async obj =>
                {
                    var msg = Biz_所有业务.sys_操作员.Query_操作员(OperatorName, OperatorTypes_Now);
                    // On a query error the current list is left untouched and no broadcast is
                    // sent.
                    if (!string.IsNullOrEmpty(msg.ErrorMessage)) { this.Toast(msg.ErrorMessage);return; }
                    // The existing collection is reused rather than replaced, so the Operators
                    // change notification fires only when it was still null.
                    if (Operators == null){Operators = new ObservableCollection<Business.Operator>();}
                    Operators.Clear();
                    if (msg.Result_Data != null) { ToolHepler.AddRange(Operators, msg.Result_Data); }
                    foreach (var item in Operators)
                    {
                        // Avatar key: "是" in the disabled flag picks a disuse image, "女" picks the
                        // woman variant, and any other gender value gets the man variant.
                        if (item.是否停用.Equals("是"))
                        {
                            if (item.性别.Equals("女"))
                                item.头像图片 = "womandisuse";
                            else
                                item.头像图片 = "mandisuse";
                        }
                        else
                        {
                            if (item.性别.Equals("女"))
                                item.头像图片 = "womanuse";
                            else
                                item.头像图片 = "manuse";
                        }

                    }
                    int count = Operators.Count;
                    // This partition runs exactly count times. A disabled item at i is moved to
                    // the end and the next item slides into i, so i stays put; an enabled item
                    // advances i. Example: [A off, B, C off] first becomes [B, C, A], then B moves
                    // i to 1, then C is moved, giving [B, A, C].
                    for (int i = 0, n = 0; n < count; n++)
                    {
                        Business.Operator tem = Operators[i];
                        if (tem.是否停用.Equals("是"))
                        {
                            Operators.Remove(tem);
                            Operators.Add(tem);
                        }
                        else
                        {
                            i++;
                        }
                    }
                    // Listeners on "RefreshOperatorActivity" receive this same collection
                    // instance.
                    MessagingCenter.Send<OperatorViewModel, ObservableCollection<Business.Operator>>(this, "RefreshOperatorActivity", Operators);
                });
            }
        }

        public ICommand QueryOperatorDetail_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // Only a non-null operator opens the editor, and it is passed as the
                    // navigation data.
                    if (obj == null) return;
                    await Service_界面跳转.ShowWindows(typeof(EditOperatorViewModel), (Business.Operator)obj, false, "操作员编辑");
                });
            }
        }
        public ICommand CreateOperator_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // Passing null instead of an operator is what sets this apart from
                    // QueryOperatorDetail_Command.
                    await Service_界面跳转.ShowWindows(typeof(EditOperatorViewModel), null, false, "操作员编辑");
                });
            }
        }


        private ObservableCollection<Business.Operator> _Operators;
        public ObservableCollection<Business.Operator> Operators
        {
            get { return _Operators; }
            set { _Operators = value; OnPropertyChanged("Operators"); }
        }

        private ObservableCollection<Business.Operator_停用> _OperatorTypes;
        public ObservableCollection<Business.Operator_停用> OperatorTypes
        {
            get { return _OperatorTypes; }
            set { _OperatorTypes = value; OnPropertyChanged("OperatorTypes"); }
        }


        private Business.Operator_停用 _OperatorTypes_Now;
        public Business.Operator_停用 OperatorTypes_Now
        {
            get { return _OperatorTypes_Now; }
            set { _OperatorTypes_Now = value; OnPropertyChanged("OperatorTypes_Now"); }
        }

        private string _OperatorName;
        public string OperatorName
        {
            get { return _OperatorName; }
            set { _OperatorName = value; OnPropertyChanged("OperatorName"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("jiahao.png", true, CreateOperator_Command));
            MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryMenu_Command));
            IsShowQuery = true;
            IsShowCreate = true;
            // The subscription is made before the first refresh below.
            do_注册消息();

            OperatorTypes = new ObservableCollection<Operator_停用>
            {
                Operator_停用.不限,
                Operator_停用.启用,
                Operator_停用.停用
            };
            // The default filter is 不限, and it must be set before the refresh below because the
            // query reads it.
            OperatorTypes_Now = OperatorTypes[0];

            RefreshOperator_Command.Execute(null);
        }
 
        public override void OnEvent_执行查询命令()
        {
            // No query runs here; it only sends "Operatorsearch" from this view model.
            MessagingCenter.Send(this, "Operatorsearch");
            return;
        }

        public async override void OnEvent_执行新增命令()
        {
            await Service_界面跳转.ShowWindows(typeof(EditOperatorViewModel), null, false, "操作员编辑");
        }

     
        public override bool OnEvent_关闭页()
        {
           // Unsubscribing before the base close stops later edits from refreshing this closed
           // list.
           do_注销消息();
            return base.OnEvent_关闭页();
        }

        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditOperatorViewModel>(this, "RefreshOperatorList");
        }

        public void do_注册消息()
        {
            // Any "RefreshOperatorList" notice from an EditOperatorViewModel re-runs the full
            // refresh, and the null source argument accepts every sender.
            MessagingCenter.Subscribe<EditOperatorViewModel>(this, "RefreshOperatorList", async(EditOperatorViewModel sender) =>
            {
                RefreshOperator_Command.Execute(null);
            }, null);
        }

    }
}

/*
 * View model for one customer's points page. A customer picked in a selection dialog sets
 * customerID, which loads the customer and then the first page of their points changes from the
 * last month. The collection grows one page at a time as the list asks for more. Two dialogs,
 * opened with the current customer, send the "RefreshJiFenGuanLi" message back, which reloads both
 * the customer and the list. InitializeAsync subscribes to that message and OnEvent_关闭页
 * unsubscribes from it.
 */
using Business;
using Frame;
using Stock;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class JiFenGuanLiViewModel : ViewModelBase
    {
        private Customer _customer;
        public Customer customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }
        /// <summary>
        /// Zero means no customer is chosen yet, and the adjust and convert commands refuse to run
        /// until it is set.
        /// </summary>
        private int _customerID;
        public int customerID
        {
            get { return _customerID; }
            set { _customerID = value; OnPropertyChanged("customerID"); }
        }
        /// <summary>
        /// Holds the next page to request, not the last one loaded; it starts at 1.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }
        private System.Collections.ObjectModel.ObservableCollection<JiFenBianHua_Query> _JiFenBianHuas;
        public System.Collections.ObjectModel.ObservableCollection<JiFenBianHua_Query> JiFenBianHuas
        {
            get { return _JiFenBianHuas; }
            set { _JiFenBianHuas = value; OnPropertyChanged("JiFenBianHuas"); }
        }


        /// <summary>
        /// Each access builds a new Command, so every Execute call here runs a fresh delegate.
        /// </summary>
        public ICommand RefreshJiFenGuanLi_Command
        {
            get
            {
                return new Command<bool>(async (Is追加数据) =>
                {

                    // False means a full reload: restart at page 1 with an empty list. True
                    // appends the next page. The reset happens even when no customer is loaded, so
                    // the list is cleared anyway.
                    if (Is追加数据 == false)
                    {
                        this.页号 = 1;
                        this.JiFenBianHuas = new System.Collections.ObjectModel.ObservableCollection<JiFenBianHua_Query>();
                    }

                    if (this.customer == null)
                    {
                        return;
                    }

                    int i页号 = this._页号;


                    // Asks for 20 rows of page 页号, dated from the start of the same day one month
                    // ago up to now. For example, a first load that returns 20 rows moves 页号 to 2,
                    // so the next append asks for page 2.
                    var o查询 = Biz_所有业务.libOut_查询.Query_积分变化(this.customer.顾客ID,
                       i页号, 20, DateTime.Now.Date.AddMonths(-1), DateTime.Now);

                    if (!string.IsNullOrEmpty(o查询.ErrorMessage))
                    {
                        Toast(o查询.ErrorMessage);
                        return;
                    }

                    if (this.JiFenBianHuas == null)
                    {
                        this.JiFenBianHuas = new System.Collections.ObjectModel.ObservableCollection<JiFenBianHua_Query>();
                    }
                    // 页号 only advances when rows come back, so after an empty page the next append
                    // asks for the same page again.
                    if (o查询.Result_Data != null && o查询.Result_Data.Count > 0)
                    {

                        this.JiFenBianHuas.AddRange(o查询.Result_Data);

                        this.页号++;
                    }

                });
            }
        }

        public ICommand RefreshCustomer_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (this.customerID == 0)
                    {
                        return;
                    }

                    // Reads the full customer record by ID; the list query below depends on
                    // this.customer, not on customerID.
                    var o查询 = Biz_所有业务.doc_顾客.Query_顾客(this.customerID);

                    if (!string.IsNullOrEmpty(o查询.ErrorMessage))
                    {
                        Toast(o查询.ErrorMessage);
                        return;
                    }

                    this.customer = o查询.Result_Data.customer;
                });
            }
        }

        public ICommand SelectCustomer_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectCustomerViewModel), null, "").Event_CloseWindow += new ViewModelBase.DelegateCloseWindow(Event_UpdateCustomer);
                });
            }
        }

        /// <summary>
        /// Runs when the selection dialog closes, with the chosen CustomerQuery or null.
        /// </summary>
        void Event_UpdateCustomer(object obj)
        {

            if (obj == null)
            {
                Toast("顾客为空");
                return;
            }

            this.customerID = ((CustomerQuery)obj).顾客ID;
            // The customer must be reloaded before the list, because the list query uses
            // this.customer.顾客ID. If that reload fails, the list loads for whichever customer was
            // loaded before.
            this.RefreshCustomer_Command.Execute(false);
            this.RefreshJiFenGuanLi_Command.Execute(false);
        }


        public ICommand TrimJiFen_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (this.customerID == 0)
                    {
                        Toast("请选择顾客!");
                        return;
                    }


                    // Passes the loaded customer to the dialog, which later sends
                    // "RefreshJiFenGuanLi" to trigger a reload.
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(JiFenTiaoZhengViewModel), this.customer, "积分调整");



                });
            }
        }


        public ICommand ConvertJiFen_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (this.customerID == 0)
                    {
                        Toast("请选择顾客!");
                        return;
                    }


                    Service_界面跳转.ShowDialog(this.TitleView, typeof(JiFenDuiXianViewModel), this.customer, "积分兑现");



                });
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            // Sets the backing field directly, so no change notice is raised for 页号.
            this._页号 = 1;
            do_注册消息();

            this.JiFenBianHuas = new System.Collections.ObjectModel.ObservableCollection<JiFenBianHua_Query>();
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribes before the base close logic, so a closed page stops reacting to refresh
            // messages.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<JiFenTiaoZhengViewModel>(this, "RefreshJiFenGuanLi");
            MessagingCenter.Unsubscribe<JiFenDuiXianViewModel>(this, "RefreshJiFenGuanLi");
            MessagingCenter.Unsubscribe<SelectCustomerViewModel, CustomerQuery>(this, "SelectCustomer");
        }

        public void do_注册消息()
        {
            MessagingCenter.Subscribe<JiFenTiaoZhengViewModel>(this, "RefreshJiFenGuanLi"
                 , async (sender) =>
                 {
                     // Same sequence as after a selection: reload the customer, then reload the
                     // list from page 1.
                     this.RefreshCustomer_Command.Execute(false);
                     this.RefreshJiFenGuanLi_Command.Execute(false);
                 });


            MessagingCenter.Subscribe<JiFenDuiXianViewModel>(this, "RefreshJiFenGuanLi"
                , async (sender) =>
                {
                    this.RefreshCustomer_Command.Execute(false);
                    this.RefreshJiFenGuanLi_Command.Execute(false);
                });

        }
    }



}

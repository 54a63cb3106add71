/*
 * Drives a paged customer list for receivables, loading pages from Biz_所有业务.doc_顾客.Query_顾客查询
 * under the selected receivable filter and keyword. InitializeAsync fills the two filter options,
 * selects the first one, registers a "RefreshCustomer" subscription and loads page 1, so it must
 * run before the commands are used. Choosing a customer first sets that customer's busy state and
 * only then opens the receivable-ticket page. A "RefreshCustomer" message from
 * YingShou_ShouKuanViewModel reloads from page 1, and closing the page removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Frame;
using Business;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using SkiaSharp;

namespace Stock
{
    public class YingShou_GuKeManagerViewModel : ViewModelBase
    {
        private ObservableCollection<CustomerQuery> _customers;

        private int _页号;

        /// <summary>
        /// 搜索关键字
        /// </summary>		
        private string _搜索关键字;

        private string _应收款查询条件_Now;
        private ObservableCollection<string> _应收款查询条件;

        public ICommand RefreshCustomer_Command
        {
            get
            {
                // A new command is built on each get. Passing false resets to page 1 with a fresh
                // collection; passing true appends the next page. 页号 always holds the next page to
                // request.
                return new Xamarin.Forms.Command<bool>(async (bool is追加页) =>
                {
                    if (!is追加页)
                    {
                        this.页号 = 1;
                        this.customers = new ObservableCollection<CustomerQuery>();
                    }
                    //显示第二页时，如果集合元素小于页长，直接返回
                    if (this.页号 == 2 && this.customers != null && this.customers.Count < global_Set.Instance.页长)
                    {
                        // Example with a page length of 20: if the first load returned 12 rows, 页号
                        // is now 2 and 12 < 20, so no second query is made.
                        return;
                    }
                    // An empty state string means no receivable filter, which is the case for
                    // "显示所有的顾客".
                    string strState = "";
                    // The literal must match the option text added in InitializeAsync exactly, or
                    // the filter is silently dropped.
                    if( this.应收款查询条件_Now == "显示有应收款的顾客")
                    {
                        strState = "显示有应收额";
                    }
                    // Keyword and page arguments come from this view model; every other argument
                    // is a fixed literal.
                    var result = Biz_所有业务.doc_顾客.Query_顾客查询(this.搜索关键字, 页号, global_Set.Instance.页长, true, strState,true,0,"",0,0);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }
                    // 页号 advances only when rows arrive, so after an empty page the next append
                    // asks for the same page again.
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        if (this.customers == null)
                        {
                            this.customers = new ObservableCollection<CustomerQuery>();
                        }

                        ToolHepler.AddRange(this.customers, result.Result_Data);
                        this.页号++;

                    }
                    // The toast appears only when the whole list is empty, not when an appended
                    // page simply adds nothing.
                    if (this.customers.Count == 0)
                    {
                        this.Toast("没有更多数据");
                    }
                });
            }
        }

        public ICommand SelectCustomer_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }
                    // The check is for the exact type, so instances of a derived type are ignored.
                    if (obj.GetType() != typeof(CustomerQuery))
                    {
                        return;
                    }
                    var model = (CustomerQuery)obj;
                    // The busy state is keyed by this machine's number and the customer ID, under
                    // the cash/receivable carry-over type.
                    var result设置忙状态 = Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.现收应收带出, global_Set.Instance.benJiHao, model.顾客ID);
                    if (!string.IsNullOrEmpty(result设置忙状态.ErrorMessage))
                    {
                        this.Toast(result设置忙状态.ErrorMessage);
                        return;
                    }
                    // A call with no error message can still refuse the busy state, so both
                    // outcomes must be checked before navigating.
                    if (!result设置忙状态.Result_Data)
                    {
                        this.Toast("设置忙状态失败");
                        return;
                    }
                    // The selected customer model is passed to the new page as its navigation
                    // data.
                    await Service_界面跳转.ShowWindows(typeof(YingShou_PiaoManagerViewModel), model, false, "应收票管理");
                });
            }
        }

        public ICommand CloseOrOpenLayout_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // Only sends the message with this instance as sender; showing or hiding the
                    // query layout is left to the message's subscribers.
                    MessagingCenter.Send<YingShou_GuKeManagerViewModel>(this, "SearchCond");
                });
            }
        }
        #region 属性

        public ObservableCollection<CustomerQuery> customers
        {
            get
            {
                return this._customers;
            }
            set
            {
                this._customers = value;
                OnPropertyChanged("customers");
            }
        }
        /// <summary>
        /// 页号
        /// </summary>
        public int 页号
        {
            get
            {
                return this._页号;
            }
            set
            {
                this._页号 = value;
                OnPropertyChanged("页号");
            }
        }
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string 搜索关键字
        {
            get
            {
                return this._搜索关键字;
            }
            set
            {
                this._搜索关键字 = value;
                OnPropertyChanged("搜索关键字");
            }
        }
        public string 应收款查询条件_Now
        {
            get
            {
                return _应收款查询条件_Now;
            }

            set
            {
                _应收款查询条件_Now = value;
                OnPropertyChanged("应收款查询条件_Now");
            }
        }
        public ObservableCollection<string> 应收款查询条件
        {
            get
            {
                return _应收款查询条件;
            }

            set
            {
                _应收款查询条件 = value;
                OnPropertyChanged("应收款查询条件");
            }
        }

        #endregion
        /// <summary>
        /// The first option becomes the default, so the initial load lists only customers with
        /// receivables.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("whitequery.png", true, this.CloseOrOpenLayout_Command));
            this.页号 = 1;
            this.IsShowQuery = true;
            this.应收款查询条件 = new ObservableCollection<String>();
            this.应收款查询条件.Add("显示有应收款的顾客");
            this.应收款查询条件.Add("显示所有的顾客");
            this.应收款查询条件_Now = this.应收款查询条件[0];
            this.注册订阅消息();
            this.RefreshCustomer_Command.Execute(false);

        }

        public override bool OnEvent_关闭页()
        {
            this.注销订阅消息();
            return base.OnEvent_关闭页();
        }

        private void 注册订阅消息()
        {
            // Each message reloads from page 1 instead of appending.
            MessagingCenter.Subscribe<YingShou_ShouKuanViewModel>(this, "RefreshCustomer", async (sender) =>
            {
                this.RefreshCustomer_Command.Execute(false);
            });
        }

        private void 注销订阅消息()
        {
            MessagingCenter.Unsubscribe<YingShou_ShouKuanViewModel>(this, "RefreshCustomer");
            // Also removes any "SearchCond" subscription this instance holds.
            MessagingCenter.Unsubscribe<YingShou_GuKeManagerViewModel>(this, "SearchCond");
        }

    }
}

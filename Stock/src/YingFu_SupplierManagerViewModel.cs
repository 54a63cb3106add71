/*
 * Drives a paged, searchable supplier list. RefreshSupplier_Command either restarts at page one
 * with a fresh collection or appends the next page from Biz_所有业务.doc_供应商.供应商管理查询, filtered by
 * 搜索关键字 and the chosen 应付款查询条件_Now. InitializeAsync fills the two filter choices, adds a menu
 * button, subscribes to a "RefreshSupplier" message and loads page one. Choosing a supplier marks
 * it busy through sys_忙状态 and, only if that succeeds, opens the YingFu_PiaoManagerViewModel window
 * for it. Closing the page removes the message subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YingFu_SupplierManagerViewModel : ViewModelBase
    {
        public ICommand RefreshSupplier_Command
        {
            get
            {
                // Each read of the property builds a new Command. The bool argument picks a
                // restart (false) or an append (true).
                return new Command<bool>(
                    async (bool is追加页) =>
                {
                    if (!is追加页)
                    {//非追加
                        // 页号 holds the next page to fetch, so after a reset it is 1.
                        页号 = 1;
                        suppliers = new System.Collections.ObjectModel.ObservableCollection<SupplierChoose>();
                    }

                    // When 页号 is 2, only the first page has been loaded, and fewer rows than
                    // global_Set.Instance.页长 means nothing more exists. With 页长 20 and 15 rows
                    // loaded, 15 < 20, so no query is sent. With 20 rows loaded, page 2 is
                    // queried.
                    if (页号 == 2 && suppliers != null)
                    {//是追加，且至少加了一次，且数量小于了页长
                        if (suppliers.Count < global_Set.Instance.页长)
                        {
                            return;
                        }
                    }

                    var re = Biz_所有业务.doc_供应商.供应商管理查询(搜索关键字, 页号,应付款查询条件_Now);
                    // On error, the collection and 页号 are left unchanged.
                    if (!string.IsNullOrEmpty(re.ErrorMessage))
                    {//报错了
                        Toast(re.ErrorMessage);
                        return;
                    }
                    if (re.Result_Data != null && re.Result_Data.Count != 0)
                    {
                        if (suppliers == null)
                        {
                            suppliers = new ObservableCollection<SupplierChoose>();
                        }

                        Frame.ToolHepler.AddRange(suppliers, re.Result_Data);
                        // 页号 advances only when rows came back, so after an empty result the same
                        // page number is requested next time.
                        页号++;
                    }

                    // The toast appears only when the whole list is empty after the query, not
                    // when an appended page adds nothing.
                    if (suppliers.Count == 0)
                    {
                        Toast("没有更多数据");
                    }


                });
            }
        }
        public ICommand SelectSupplier_Command
        {
            get
            {
                return new Command<object>(
                    async (object obj) =>
                    {
                        if (obj == null)
                        {
                            return;
                        }
                        // The exact type comparison means instances of subclasses of
                        // SupplierChoose are ignored as well.
                        if (obj.GetType() != typeof(SupplierChoose))
                        {
                            return;
                        }
                        SupplierChoose supplier = (SupplierChoose)obj;

                        // The busy state is keyed by the payable-ticket type, this machine's
                        // benJiHao and the supplier ID. Navigation follows only when ErrorMessage
                        // is empty and Result_Data is true.
                        var busyState_re = Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.应付票, global_Set.Instance.benJiHao, supplier.供应商ID);
                        if (!string.IsNullOrEmpty(busyState_re.ErrorMessage))
                        {
                            Toast(busyState_re.ErrorMessage);
                            return;
                        }
                        if (!busyState_re.Result_Data)
                        {
                            Toast("设置忙状态失败");
                            return;
                        }

                        await Service_界面跳转.ShowWindows(typeof(YingFu_PiaoManagerViewModel), supplier, false, "应付票管理");

                    });
            }
        }
        public ICommand CloseOrOpenLayout_Command//显示和关闭编辑框的命令
        {
            get
            {
                return new Command<object>(
                    async (object obj) =>
                    {
                        // This only broadcasts the message. Any showing or hiding is done by
                        // whatever subscribes to "SupplierSearchCond".
                        MessagingCenter.Send(this, "SupplierSearchCond");
                    });
            }
        }


        ObservableCollection<SupplierChoose> _suppliers;
        public ObservableCollection<SupplierChoose> suppliers { get => _suppliers; set { _suppliers = value; OnPropertyChanged("suppliers"); } }
        int _页号;
        public int 页号 { get => _页号; set { _页号 = value; OnPropertyChanged("页号"); } }
        string _搜索关键字;
        public string 搜索关键字 { get => _搜索关键字; set { _搜索关键字 = value; OnPropertyChanged("搜索关键字"); } }
        //供应商列表查询条件集合
        string _应付款查询条件_Now;
        public string 应付款查询条件_Now { get => _应付款查询条件_Now; set { _应付款查询条件_Now = value; OnPropertyChanged("应付款查询条件_Now"); } }
        ObservableCollection<string> _应付款查询条件;
        public ObservableCollection<string> 应付款查询条件 { get => _应付款查询条件; set { _应付款查询条件 = value; OnPropertyChanged("应付款查询条件"); } }

        public override void InitializeAsync(object navigationData)
        {
            // The query menu button is wired to CloseOrOpenLayout_Command.
            MenubtnLists.Add(new Menubtn("whitequery.png", true, CloseOrOpenLayout_Command));

            页号 = 1;
            IsShowQuery = true;
            应付款查询条件 = new ObservableCollection<string>();
            应付款查询条件.Add("显示有应付款的供应商");
            应付款查询条件.Add("显示全部供应商");
            // The first option is the default filter used by the initial load.
            应付款查询条件_Now = 应付款查询条件[0];

            // This subscription is paired with 注销订阅消息, which runs in OnEvent_关闭页.
            注册订阅消息();
            RefreshSupplier_Command.Execute(false);
        }
        public override bool OnEvent_关闭页()
        {
            注销订阅消息();
            // Unsubscribing before the base close keeps a closed page from reloading on later
            // refresh messages.
            return base.OnEvent_关闭页();
        }

        void 注册订阅消息()
        {
            // A "RefreshSupplier" message from any YingFu_ShouKuanViewModel reloads the list from
            // page one, discarding the appended pages.
            MessagingCenter.Subscribe<YingFu_ShouKuanViewModel>(this, "RefreshSupplier", async (YingFu_ShouKuanViewModel sender) =>
            {
                RefreshSupplier_Command.Execute(false);
            });
        }
        void 注销订阅消息()
        {
            MessagingCenter.Unsubscribe<YingFu_ShouKuanViewModel>(this, "RefreshSupplier");
            // This also drops any subscription by this instance to "SupplierSearchCond" sent by
            // this view model type.
            MessagingCenter.Unsubscribe<YingFu_SupplierManagerViewModel>(this, "SupplierSearchCond");
        }
    }
}

/*
 * Shows the bills a customer owes on and starts taking payment for them. InitializeAsync takes a
 * CustomerQuery as navigation data, stores it in customer and loads that customer's bills from
 * Query_欠款单 into piaoOuts. ShouKuan_Command passes piaoOuts through Query_选中, clones each returned
 * bill, reloads the customer by 顾客ID and opens YingShou_ShouKuanViewModel with both.
 * ShouKuanJiLu_Command opens an action sheet that leads to YingShou_ShouKuanJiLuViewModel. When a
 * customer is set, closing the page first clears a busy state, and the page stays open if that
 * fails.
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
    public class YingShou_PiaoManagerViewModel : ViewModelBase
    {
        #region viewModel
        #region 命令
        public ICommand ShouKuan_Command
        {
            get
            {
                // A new Command is built on every read of the property, so each binding gets its
                // own instance.
                return new Command<object>(async (obj) =>
                {
                    // Until navigation data has set customer, the command returns silently without
                    // showing a message.
                    if (customer == null)
                    {
                        return;
                    }
                    if (piaoOuts == null || piaoOuts.Count == 0)
                    {
                        Toast("当前没有选中票，请选中要收款的票再收款");
                        return;
                    }
                    //得到要收款的对象
                    IList<PiaoOutQuery> lists = Biz_所有业务.libOut_查询.Query_选中(new List<PiaoOutQuery>(piaoOuts));
                    if (lists == null || lists.Count == 0)
                    {
                        return;
                    }
                    //传参的是要克隆的对象
                    IList<PiaoOutQuery> qianKuans = new List<PiaoOutQuery>();
                    foreach (PiaoOutQuery query in lists)
                    {
                        // The result of Clone is cast back to PiaoOutQuery, and the cast throws if
                        // Clone returns any other type.
                        qianKuans.Add((PiaoOutQuery)query.Clone());
                    }
                    //得到顾客对象，
                    BizResult< CustomerAndCustomerType> gu = Biz_所有业务.doc_顾客.Query_顾客(customer.顾客ID);
                    // An error message is checked before the data, and a null customer with no
                    // message gets its own toast.
                    if (!string.IsNullOrEmpty(gu.ErrorMessage))
                    {
                        Toast(gu.ErrorMessage);
                        return;
                    }
                    if (gu.Result_Data.customer == null)
                    {
                        Toast("获取顾客信息失败");
                        return;
                    }
                    YingShou_ShouKuanViewModel.InitParameter init = new YingShou_ShouKuanViewModel.InitParameter();
                    init.customer = gu.Result_Data.customer;
                    init.qianKuanList = qianKuans;
                    await Service_界面跳转.ShowWindows(typeof(YingShou_ShouKuanViewModel), init, false, "应收票收款");
                });
            }
        }
        //收款记录命令
        public ICommand ShouKuanJiLu_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // The customer check runs when the sheet option is picked, not when the sheet
                    // opens.
                    Service_对话框.ActionSheetNew(TitleView, this.GetType(), "", new ActionSheetOption("收款纪录" ,new Action(async() =>{
                        if (customer == null) return;
                        await Service_界面跳转.ShowWindows(typeof(YingShou_ShouKuanJiLuViewModel), customer.顾客ID, false, "收款纪录");
                    })));
                });
            }
        }

        #endregion
        #region 属性

        private ObservableCollection<PiaoOutQuery> _piaoOuts;
        public ObservableCollection<PiaoOutQuery> piaoOuts
        {
            get
            {
                return _piaoOuts;
            }
            set
            {
                _piaoOuts = value;
                OnPropertyChanged();
            }
        }


        private CustomerQuery _customer;
        public CustomerQuery customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #endregion
        #region 逻辑
        public override void InitializeAsync(object navigationData)
        {
            // Every call adds one more button, and whether it shows depends on the same right
            // check used just below.
            MenubtnLists.Add(new Menubtn("liebiao.png", Biz_所有业务.sys_操作员.isHaveRight_菜单_收款记录查询(), ShouKuanJiLu_Command));
            if (Biz_所有业务.sys_操作员.isHaveRight_菜单_收款记录查询())
            {
                // The icon button and the text menu show only with the payment-history right.
                IsShowTextMenu = true;
            }
            MenuText = "收款记录";

            // The type must match exactly, so a subclass of CustomerQuery fails this test. Any
            // other navigation data leaves customer null, and both commands then do nothing.
            if (navigationData != null && navigationData.GetType() == typeof(CustomerQuery))
            {
                //得到顾客的欠款单
                customer = (CustomerQuery)navigationData;
                BizResult<IList<PiaoOutQuery>> query = Biz_所有业务.libOut_查询.Query_欠款单(customer.顾客ID);
                if (!string.IsNullOrEmpty(query.ErrorMessage))
                {
                    Toast(query.ErrorMessage);
                    // Returning here also skips 注册订阅消息, and piaoOuts stays unset.
                    return;
                }
                // A null result with no error leaves piaoOuts null, and ShouKuan_Command then
                // reports that no bill is selected.
                if (query.Result_Data != null)
                {
                    piaoOuts = new ObservableCollection<PiaoOutQuery>(query.Result_Data);
                }
            }
            注册订阅消息();
        }

        //关闭页面
        public override bool OnEvent_关闭页()
        {
            //如果忙，清除忙的状态
            if (customer != null)
            {
                // The clear is keyed by the page kind and benJiHao, not by the customer ID.
                BizResult<bool> res = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.收款票界面, global_Set.Instance.benJiHao);
                if (!string.IsNullOrEmpty(res.ErrorMessage))
                {
                    Toast(res.ErrorMessage);
                    // On either failure the method returns false, which skips 注销订阅消息 and the base
                    // close.
                    return false;
                }
                if (!res.Result_Data)
                {
                    Toast("清除忙状态失败");
                    return false;
                }
            }
            注销订阅消息();
            return base.OnEvent_关闭页();
        }

        #region 订阅消息
        //注册消息 
        private void 注册订阅消息()
        {
        }
        //取消订阅消息
        private void 注销订阅消息()
        {
        }
        #endregion
        #endregion

    }
}

/*
 * Backs a page that lists one supplier's payable tickets and starts payment from them.
 * InitializeAsync takes a SupplierChoose, loads that supplier's payables into piaoOuts and sets up
 * the payment-history menu according to the operator's right. ShouKuan_Command filters piaoOuts
 * through Query_选中, clones the result, reloads the supplier by ID and opens the payment page with
 * both. Closing the page clears the supplier busy state for this machine, and stays on the page if
 * that fails.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Stock;
using Business;

namespace Stock
{
    public class YingFu_PiaoManagerViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read builds a new Command. It stops silently when supplier is null or the filtered
        /// list is empty, and shows a toast when piaoOuts is empty or the supplier lookup fails.
        /// </summary>
        public ICommand ShouKuan_Command
        {
            get
            {
                return new Command<object>(async obj => {
                    
                        if (supplier == null)
                        {
                            return;
                        }
                        if (piaoOuts == null || piaoOuts.Count == 0)
                        {
                            Toast("当前没有选中票，请选中要收款的票再收款");
                            return;
                        }


                        //准备查询参数
                        IList<Query_PiaoIn> piaoList = Biz_所有业务.libIn_查询.Query_选中(new List<Query_PiaoIn>(piaoOuts));
                        // All of piaoOuts is copied into a list and passed to Query_选中, and only
                        // its result goes forward.
                        if (piaoList == null || piaoList.Count == 0)
                        {
                            return;
                        }

                        // The payment page gets the results of Clone() rather than the objects
                        // returned by Query_选中.
                        IList<Query_PiaoIn> PiaoIn_Choose = new List<Query_PiaoIn>();
                        foreach (var a in piaoList)
                        {
                            PiaoIn_Choose.Add((Query_PiaoIn)a.Clone());
                        }

                        //获取供应商
                        var result = Biz_所有业务.doc_供应商.Query_Supplier_byID(supplier.供应商ID);
                        // ErrorMessage is checked before Result_Data is read.
                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                        {
                            Toast(result.ErrorMessage);
                            return;
                        }
                        if (result.Result_Data.supplier == null)
                        {
                            Toast("获取顾客信息失败");
                            return;
                        }

                        // qianKuanList carries the cloned tickets, and supplier carries the record
                        // reloaded by ID and passed through ConvertToSupplierQuery, not the
                        // SupplierChoose given at navigation.
                        YingFu_ShouKuanViewModel.InitParameter pager = new YingFu_ShouKuanViewModel.InitParameter();
                        pager.supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(result.Result_Data.supplier);
                        pager.qianKuanList = PiaoIn_Choose;
                        await Service_界面跳转.ShowWindows(typeof(YingFu_ShouKuanViewModel), pager, false, "应付票付款");
                   
                });
            }
        }


        public ICommand ShouKuanJiLu_Command
        {
            get
            {
                return new Command<object>(async obj => {
                   
                    // The action sheet has a single option. The option checks supplier only when
                    // tapped and passes just the supplier ID to the history page.
                    Service_对话框.ActionSheetNew(TitleView, this.GetType(), "",
                        new ActionSheetOption("收款纪录", async() =>
                        {
                            if (supplier == null)
                            {
                                return;
                            }
                            await Service_界面跳转.ShowWindows(typeof(YingShou_ShouKuanJiLuViewModel), supplier.供应商ID, false, "收款纪录");
                        }, null)
                        );
                    
                });
            }
        }


        private ObservableCollection<Query_PiaoIn> _piaoOuts;
        /// <summary>
        /// The setter raises the change only when a new collection is assigned. Adding or removing
        /// items relies on the collection's own events.
        /// </summary>
        public ObservableCollection<Query_PiaoIn> piaoOuts
        {
            get { return _piaoOuts; }
            set { _piaoOuts = value; OnPropertyChanged("piaoOuts"); }
        }


        private SupplierChoose _supplier;
        public SupplierChoose supplier
        {
            get { return _supplier; }
            set { _supplier = value; OnPropertyChanged("supplier"); }
        }


        public override void InitializeAsync(object navigationData)
        {
            // The menu button and the text menu show only with the payment-history right.
            MenubtnLists.Add(new Menubtn("liebiao.png", Biz_所有业务.sys_操作员.isHaveRight_菜单_收款记录查询(), ShouKuanJiLu_Command));

            if (Biz_所有业务.sys_操作员.isHaveRight_菜单_收款记录查询())
            {
                IsShowTextMenu = true;
            }
            // MenuText is always set. Without the right, IsShowTextMenu keeps whatever value it
            // had before.
            MenuText = "收款记录";
            // Only data whose type is exactly SupplierChoose is accepted. Anything else leaves
            // supplier null, so both commands do nothing and closing skips the busy-state clear.
            if (navigationData != null && navigationData.GetType() == typeof(SupplierChoose))
            {
                this.supplier = (SupplierChoose)navigationData;

                var result = Biz_所有业务.libIn_查询.Query_供应商应付(supplier.供应商ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    // Returning here also skips 注册订阅消息.
                    return;
                }
                // A null result leaves piaoOuts null, and ShouKuan_Command then shows the
                // no-selection toast.
                if (result.Result_Data != null)
                {
                    piaoOuts = new ObservableCollection<Query_PiaoIn>(result.Result_Data);
                }
            }

            注册订阅消息();
        }


        /*******************************************关闭页***********************************************/
        public override bool OnEvent_关闭页()
        {
            // The clear call passes a fixed busy type and this machine's benJiHao, not the
            // supplier ID. On failure it returns false without calling 注销订阅消息 or the base method.
            if (this.supplier != null)
            {
                //清除供应商忙状态
                var result_1 = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.供应商商提货及零售, global_Set.Instance.benJiHao);
                if (!string.IsNullOrEmpty(result_1.ErrorMessage))
                {
                    Toast(result_1.ErrorMessage);
                    return false;
                }
                if (result_1.Result_Data == false)
                {
                    Toast("清除忙状态失败");
                    return false;
                }
            }

            注销订阅消息();
            return base.OnEvent_关闭页();
        }


        /****************************************消息***********************************/
        private void 注册订阅消息()
        {
           
        }


        /// <summary>
        /// Both subscription hooks have empty bodies, so their calls in InitializeAsync and
        /// OnEvent_关闭页 have no effect.
        /// </summary>
        private void 注销订阅消息()
        {
           
        }


    }
}

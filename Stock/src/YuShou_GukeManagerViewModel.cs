/*
 * Lists customers page by page so one can be picked for prepaid receipt handling, with a filter
 * between customers that have a prepayment and all customers. Initialization adds a menu button,
 * picks the all-customers filter, subscribes to the receipt window's approval message and loads
 * the first page. Picking a customer marks it busy for this machine and opens the receipt window.
 * When that window sends its approval, the receipt is saved, the busy state is cleared and the
 * list reloads from page one. Closing the page removes the subscriptions.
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
    public class YuShou_GukeManagerViewModel : ViewModelBase
    {
        #region 三象限2

        int _页号;
        /// <summary>
        /// Number of the next page to fetch: reset to 1 on a new search and raised by one after
        /// each fetch that returns rows.
        /// </summary>
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }
        ObservableCollection<Business.CustomerQuery> _customers;
        public ObservableCollection<Business.CustomerQuery> customers
        {
            get { return _customers; }
            set { _customers = value; OnPropertyChanged("customers"); }
        }

        /// <summary>
        /// The parameter is true to append the next page and false to start a new search from page
        /// one with an emptied list.
        /// </summary>
        public ICommand RefreshCustomer_Command => new Command<bool>(async (is追加页) =>
        {
            if (this.customers == null)
            {
                this.customers = new ObservableCollection<Business.CustomerQuery>();
            }
            if (!is追加页)
            {
                this.页号 = 1;
                this.customers.Clear();
            }
            //!is追加页 是新查询。此时要从首页开始，customers 列表要清空
            if (this.页号 == 2 && this.customers != null && this.customers.Count < global_Set.Instance.页长)
            {
                // Stops when page 2 is next but the list holds fewer rows than one page, so the
                // first page was the last. Example: page length 20, first fetch returned 12, 页号 is
                // now 2, so nothing more is queried.
                return;
            }
            //1、不追加页：这种情况，要Clear页从第一页开始
            //2、追加页：这种情况，customers 已有数据了
            //     1)追加第一页，此时customers的数量等于了global_Set.Instance.页长
            //     2)追加第二页。customers.Count < global_Set.Instance.页长-> 直接结束。否自会重复查询                        
            string strWhere = "";
            // Only the prepayment option adds a filter; any other value, including the default
            // all-customers option, leaves the filter empty.
            if (预收款查询条件_Now == "显示有预收款的顾客")
            {

                strWhere = "显示有预收额";
            }
            BizResult<IList<Business.CustomerQuery>> result = Biz_所有业务.doc_顾客.Query_顾客查询(this.搜索关键字, this.页号, global_Set.Instance.页长, false, strWhere);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The page number moves on only when rows come back, so an empty fetch leaves it
            // unchanged.
            if (result.Result_Data != null && result.Result_Data.Count != 0)
            {
                ToolHepler.AddRange<CustomerQuery>(this.customers, result.Result_Data);
                this.页号++;
            }
            // The toast shows only when the whole list is empty, not when an appended page adds
            // nothing.
            if (this.customers.Count == 0)
            {
                Toast("没有更多数据");
            }
        });

        #endregion

        #region 三象限4

        string _搜索关键字;
        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set { _搜索关键字 = value; OnPropertyChanged("搜索关键字"); }
        }

        string _预收款查询条件_Now;
        public string 预收款查询条件_Now
        {
            get { return _预收款查询条件_Now; }
            set { _预收款查询条件_Now = value; OnPropertyChanged("预收款查询条件_Now"); }
        }
        ObservableCollection<string> _预收款查询条件;
        public ObservableCollection<string> 预收款查询条件
        {
            get { return _预收款查询条件; }
            set { _预收款查询条件 = value; OnPropertyChanged("预收款查询条件"); }
        }

        /// <summary>
        /// Any argument that is null or whose type is not exactly CustomerQuery is ignored.
        /// </summary>
        public ICommand SelectCustomer_Command => new Command<object>(async (object obj) =>
        {
            if (obj == null)
            {
                return;
            }
            if (obj.GetType() != typeof(CustomerQuery))
            {
                return;
            }
            CustomerQuery model = (CustomerQuery)obj;
            // The window opens only if marking this customer busy for this machine returns no
            // error and true.
            BizResult<bool> ret = Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.预收收款管理, global_Set.Instance.benJiHao, model.顾客ID);
            if (!string.IsNullOrEmpty(ret.ErrorMessage))
            {
                Toast(ret.ErrorMessage);
                return;
            }
            if (!ret.Result_Data)
            {
                Toast("设置忙状态失败");
                return;
            }
            await Service_界面跳转.ShowWindows(typeof(YuShou_ShouKuanViewModel), model, false, "顾客预收收款");
        });

        /// <summary>
        /// 切换搜索条件   
        /// </summary>
        public ICommand CloseOrOpenLayout_Command => new Command<object>(async (object obj) =>
        {
            //显示查询类型的界面
            MessagingCenter.Send<YuShou_GukeManagerViewModel>(this, "SearchCond");
        });
        #endregion


        /// <summary>
        /// Order matters: the filter options must exist before index 1 is read, and the approval
        /// subscription is made before the first query runs.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            this.MenubtnLists.Add(new Menubtn("whitequery.png", true, this.CloseOrOpenLayout_Command));
            this.页号 = 1;
            this.IsShowQuery = true;
            this.预收款查询条件 = new ObservableCollection<string>();
            this.预收款查询条件.Add("显示有预收款的顾客");
            this.预收款查询条件.Add("显示所有的顾客");
            this.预收款查询条件_Now = this.预收款查询条件[1];

            注册订阅消息();
            //启动方法
            this.RefreshCustomer_Command.Execute(false);
        }
        /// <summary>
        /// Subscriptions are removed before the base close runs, so the approval handler cannot
        /// fire after the page closes.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            注销订阅消息();
            return base.OnEvent_关闭页();
        }

        #region 订阅消息       
        private void 注册订阅消息()
        {
            //收款页面通知
            MessagingCenter.Subscribe<YuShou_ShouKuanViewModel, Business.审核收付款>(this, "GuKeYuShouShenHe", async (sender, arg) =>
            {
                // Drops a null payload or one whose type is not exactly 审核收付款.
                if (arg == null || arg.GetType() != typeof(审核收付款)) return;
                
                Business.审核收付款 model = arg; 
                //签收的时候赋值             
                Business.YuShouFuKuan item = new Business.YuShouFuKuan();
                item.总金额 = model.金额;
                item.优惠额 = model.优惠额;
                item.备注 = model.备注;
                item.日期 = model.日期;
                item.收款人 = model.收款人;
                item.付款人 = model.付款人;

                Business.ShouFuKuan_MingXi detail = new Business.ShouFuKuan_MingXi();
                detail.付款方式= model.付款方式;
                detail.资产分类ID = model.资产分类ID;
                detail.金额 = model.金额;
                detail.优惠额 = model.优惠额;
                detail.使用预付款 = false;

                item.Add_收付款明细(detail);

                //1、保存
                BizResult<bool> ret = Biz_所有业务.finance_预收预付.顾客预收_审核(Biz_操作员和权限.Instance.nowOperator.操作员ID,model.顾客或供应商ID, item);
               
                if (!string.IsNullOrEmpty(ret.ErrorMessage))
                {
                    Toast(ret.ErrorMessage);
                    return;
                }
                if (!ret.Result_Data)
                {
                    Toast("收款失败");
                    return;
                }
                //2、取消busy状态
                BizResult<bool> busyRet = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.预收收款管理, global_Set.Instance.benJiHao);
                if (!string.IsNullOrEmpty(busyRet.ErrorMessage))
                {
                    Toast(busyRet.ErrorMessage);
                    return;
                }
                if (!busyRet.Result_Data)
                {
                    Toast("取消忙状态 失败");
                    return;
                }
                RefreshCustomer_Command.Execute(false);
            });
        }

        private void 注销订阅消息()
        {
            MessagingCenter.Unsubscribe<YuShou_ShouKuanViewModel, Business.审核收付款>(this, "GuKeYuShouShenHe");
            MessagingCenter.Unsubscribe<YuShou_GukeManagerViewModel>(this, "SearchCond");
        }
        #endregion 订阅消息



    }
}

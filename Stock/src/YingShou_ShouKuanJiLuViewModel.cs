/*
 * A view model that loads records for one customer over a date range and exposes them as a
 * bindable collection. InitializeAsync receives an int as 顾客ID, sets 开始时间 to one month before
 * today and 结束时间 to today, and then runs Query_Command. That command passes the three properties
 * to Query_应收记录查询. If the query reports an error, a toast shows it and the current list stays as
 * it is; otherwise non-null data replaces customerYingShous.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YingShou_ShouKuanJiLuViewModel : Frame.ViewModelBase
    {
        private DateTime _开始时间;
        private DateTime _结束时间;
        private int _顾客ID;

        private ObservableCollection<Business.Customer_YingShou_Query> _customerYingShous;


        public ICommand Query_Command => new Command((obj) =>
        {
            var biz = Business.Biz_所有业务.finance_应收应付.Query_应收记录查询(this.开始时间, this.结束时间, this.顾客ID);
            if (!string.IsNullOrEmpty(biz.ErrorMessage))
            {
                base.Toast(biz.ErrorMessage);
                return;
            }
            // If there is no error but the data is null, the previous collection stays bound.
            if (biz.Result_Data != null)
            {
                // The whole collection is swapped rather than refilled, so the setter's change
                // notification is what refreshes the bindings.
                this.customerYingShous = new ObservableCollection<Business.Customer_YingShou_Query>(biz.Result_Data);
            }

        });
        public DateTime 开始时间
        {
            get
            {
                return this._开始时间;
            }
            set
            {
                this._开始时间 = value;
                base.OnPropertyChanged("开始时间");

            }
        }
        public DateTime 结束时间
        {
            get
            {
                return this._结束时间;
            }
            set
            {
                this._结束时间 = value;
                base.OnPropertyChanged("结束时间");
            }
        }
        public int 顾客ID
        {
            get
            {
                return this._顾客ID;
            }
            set
            {
                this._顾客ID = value;
                base.OnPropertyChanged("顾客ID");

            }
        }
        public ObservableCollection<Business.Customer_YingShou_Query> customerYingShous
        {
            get
            {
                return this._customerYingShous;
            }
            set
            {
                this._customerYingShous = value;
                base.OnPropertyChanged("customerYingShous");
            }
        }



        public override void InitializeAsync(object navigationData)
        {
            // The exact type check means only a boxed int starts a query; any other navigation
            // value leaves the page empty.
            if (navigationData != null && navigationData.GetType() == typeof(int))
            {
                this.顾客ID = int.Parse(navigationData.ToString());
                // Both dates fall at midnight: on 15 March the range runs from 15 February 00:00
                // to 15 March 00:00.
                this.开始时间 = DateTime.Now.Date.AddMonths(-1);
                this.结束时间 = DateTime.Now.Date;
                this.Query_Command.Execute(null);
            }
        }
        /// <summary>
        /// Both overrides only delegate to the base behaviour.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            return base.OnEvent_关闭页();
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }
    }
}

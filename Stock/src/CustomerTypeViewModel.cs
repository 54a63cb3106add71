/*
 * View model for a customer type list page. It loads every customer type through
 * Query_CustomerType with an empty filter into a bindable collection. It opens
 * EditCustomerTypeViewModel as a dialog, either with a freshly fetched record or with null for a
 * new entry. While the page is open, a "RefreshCustomerType" message from the editor triggers a
 * reload. On close it unsubscribes and writes a new query result into Biz_缓存资料.customerTypeList.
 */
using System;
using System.Collections.Generic;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class CustomerTypeViewModel : Frame.ViewModelBase
    {
        System.Collections.ObjectModel.ObservableCollection<CustomerType> _customersTypes;

        /// <summary>
        /// 刷新顾客类型数据
        /// </summary>
        public System.Windows.Input.ICommand RefreshCustomerType_Command
        {
            get
            {
                // Each read of the property builds a new Command. The lambda has no await, so it
                // runs synchronously.
                return new Command<Object>(async (obj) =>
                {
                    if (CustomersTypes == null)
                    {
                        // Going through the setter raises the change notification, so bindings
                        // pick up the new instance.
                        CustomersTypes = new System.Collections.ObjectModel.ObservableCollection<CustomerType>();
                    }

                    // The list is cleared before querying, so a failed query leaves it empty
                    // rather than stale.
                    CustomersTypes.Clear();

                    var customerTypeList = Biz_所有业务.doc_顾客.Query_CustomerType("");
                    if (!string.IsNullOrEmpty(customerTypeList.ErrorMessage))
                    {
                        Toast(customerTypeList.ErrorMessage); return;
                    }

                    if (customerTypeList.Result_Data != null && customerTypeList.Result_Data.Count > 0)
                    {
                        (CustomersTypes as System.Collections.ObjectModel.ObservableCollection<CustomerType>).AddRange(customerTypeList.Result_Data);
                    }
                });
            }
        }





        /// <summary>
        /// 查询顾客类型详情
        /// </summary>
        public System.Windows.Input.ICommand QueryCustomerTypeDetail_Command
        {
            get
            {
                return new Command<Object>(async (obj) =>
                {
                    if (obj == null) { return; }

                    // A parameter that is not a CustomerType throws InvalidCastException here.
                    var item = (CustomerType)obj;
                    // The record is re-read by ID, so the dialog gets stored data rather than the
                    // list item.
                    var rlt = Biz_所有业务.doc_顾客.Query_CustomerType_ByID(item.顾客类型ID);
                    if (!string.IsNullOrEmpty(rlt.ErrorMessage))
                    {
                        Toast(rlt.ErrorMessage); return;
                    }

                    if (rlt.Result_Data != null)
                    {
                        Service_界面跳转.ShowDialog(TitleView, typeof(EditCustomerTypeViewModel), rlt.Result_Data, "顾客类型编辑");
                    }
                });
            }
        }





        /// <summary>
        /// 新增顾客类型
        /// </summary>
        public System.Windows.Input.ICommand CreateCustomerType_Command
        {
            get
            {
                return new Command<Object>(async (obj) =>
                {
                    // Passes null where the detail command passes a record.
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditCustomerTypeViewModel), null,"新增顾客类型");
                });
            }
        }






        /// <summary>
        /// 所有类型的集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CustomerType> CustomersTypes
        {
            get { return _customersTypes; }
            set
            {
                _customersTypes = value;
                OnPropertyChanged("CustomersTypes");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            // Subscribing before the first load means later saves in the editor trigger reloads.
            do_注册消息();
            RefreshCustomerType_Command.Execute(null);
        }

        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<Stock.EditCustomerTypeViewModel>(this, "RefreshCustomerType");
        }

        public void do_注册消息()
        {
            MessagingCenter.Subscribe<Stock.EditCustomerTypeViewModel>(this, "RefreshCustomerType", async (sender) =>
            {
                RefreshCustomerType_Command.Execute(null);
            });
        }

        public override bool OnEvent_关闭页()
        {

            do_注销消息();

            // The cache is refilled from a new query, not from the bound collection.
            var rlt = Biz_所有业务.doc_顾客.Query_CustomerType(""); 
            if (!string.IsNullOrEmpty(rlt.ErrorMessage))
            {
                Toast(rlt.ErrorMessage);
                // On error the base handler is skipped and the cache keeps its previous value.
                return false;
            }

            Biz_缓存资料.customerTypeList = rlt.Result_Data;

            return base.OnEvent_关闭页();
        }
    }
}

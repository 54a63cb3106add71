/*
 * Groups one order's header, its line rows and its customer into a single bindable object. A
 * change notification is raised whenever any of the three references is replaced.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    public class Query_PiaoOutOrder_ByID : BindableObject
    {
        private PiaoOutOrder _piaoOutOrder;
        /// <summary>
        /// Replacing the list raises a notification. Adding or removing items in an existing IList
        /// does not go through this setter, so only whole-list replacement notifies here.
        /// </summary>
        private IList<QueryZhangOutOrder> _zhangOutOrder;
        private Customer _customer;


        /// <summary>
        /// 订单票
        /// </summary>
        public PiaoOutOrder piaoOutOrder
        { get => _piaoOutOrder;
            set
            {
                _piaoOutOrder = value;

                OnPropertyChanged("piaoOutOrder");
            }
        }

        /// <summary>
        /// 订单帐
        /// </summary>
        public IList<QueryZhangOutOrder> zhangOutOrder
        {
            get => _zhangOutOrder;
            set
            {
                _zhangOutOrder = value;

                OnPropertyChanged("zhangOutOrder");
            }
        }

        /// <summary>
        /// 顾客
        /// </summary>
        public Customer customer
        {
            get => _customer;
            set
            {
                _customer = value;

                OnPropertyChanged("customer");
            }
        }

    }
}

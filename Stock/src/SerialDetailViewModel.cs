/*
 * Shows the serial numbers passed in as navigation data, and shows a toast when there are none.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stock
{
    public class SerialDetailViewModel:ViewModelBase
    {
        private List<string> _SerialList;

        /// <summary>
        /// 序列号
        /// </summary>
        public List<string> SerialList
        {
            get { return _SerialList; }
            set
            {
                _SerialList = value;
                OnPropertyChanged("SerialList");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            // Data that is not a List<string> becomes null, which triggers the same toast as an
            // empty list.
            SerialList = navigationData as List<string>;
            if (SerialList == null || SerialList.Count < 1)
            {
                Toast("没有查到此商品的序列号");
            }
        }
    }
}

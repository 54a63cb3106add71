/*
 * Holds one JiShouRuZhiChu entry as bindable Xamarin.Forms properties: 经营分类ID, 资产分类ID, 日期, 金额,
 * 经办人, 操作员 and 备注. Each setter writes its private field first and then raises OnPropertyChanged
 * with the property's name. Observers therefore read the new value, and they are notified on every
 * assignment, including ones that do not change the value.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    public class JiShouRuZhiChu: BindableObject
    {
        private int _经营分类ID;

        private int _资产分类ID;

        private DateTime _日期;

        private decimal _金额;

        private string _经办人;

        private string _操作员;

        private string _备注;

        public int 经营分类ID
        {
            set
            {
                _经营分类ID = value;
                // This literal must match the property name; if they differ, bound views keep
                // showing the old value.
                OnPropertyChanged("经营分类ID");
            }
            get { return _经营分类ID; }
        }

        public int 资产分类ID
        {
            set
            {
                _资产分类ID = value;
                OnPropertyChanged("资产分类ID");
            }
            get { return _资产分类ID; }
        }

        public DateTime 日期
        {
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
            get { return _日期; }
        }

        public decimal 金额
        {
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
            get { return _金额; }
        }

        public string 经办人
        {
            set
            {
                _经办人 = value;
                OnPropertyChanged("经办人");
            }
            get { return _经办人; }
        }

        public string 操作员
        {
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
            get { return _操作员; }
        }

        public string 备注
        {
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
            get { return _备注; }
        }

        /// <summary>
        /// Leaves both IDs and 金额 at 0, 日期 at DateTime's default and the three strings null until
        /// they are set.
        /// </summary>
        public JiShouRuZhiChu()
        {

        }
    }
}

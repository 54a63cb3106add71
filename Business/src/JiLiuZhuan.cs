/*
 * Holds one JiLiuZhuan entry as bindable Xamarin.Forms properties: 从资产分类ID, 到资产分类ID, 日期, 金额, 经办人,
 * 操作员 and 备注. Each setter stores the value in its private field and then raises OnPropertyChanged
 * with the property's own name. Bound views are told of every assignment, even when the value has
 * not changed.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    public class JiLiuZhuan: BindableObject
    {
        private int _到资产分类ID;

        private int _从资产分类ID;

        private DateTime _日期;

        private decimal _金额;

        private string _经办人;

        private string _操作员;

        private string _备注;

        public int 到资产分类ID
        {
            set
            {
                _到资产分类ID = value;
                // The string passed must equal the property name exactly; if the property is
                // renamed without it, bindings stop updating.
                OnPropertyChanged("到资产分类ID");
            }
            get { return _到资产分类ID; }
        }

        public int 从资产分类ID
        {
            set
            {
                _从资产分类ID = value;
                OnPropertyChanged("从资产分类ID");
            }
            get { return _从资产分类ID; }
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
        /// After this constructor the ints and 金额 are 0, 日期 is DateTime's default value and the
        /// strings are null.
        /// </summary>
        public JiLiuZhuan()
        {

        }
    }
}

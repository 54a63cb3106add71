/*
 * Bindable row of sixteen properties: IDs, a date, amounts, text labels and several flags. Each
 * setter stores the value and then raises OnPropertyChanged with the property name, so views bound
 * to it refresh, and nothing is validated or derived. Each ID sits beside a label for the same
 * category (经营分类ID with 经营分类, 资产分类ID with 资产分类), and nothing here keeps each pair consistent.
 */
using System;
using Xamarin.Forms;
namespace Business
{
    public class ZiJinLiuShui : BindableObject
    {
        private int _费用记录ID;
        private int _经营分类ID;
        private int _资产分类ID;
        /// <summary>
        /// 日期 reads back as DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime _日期;
        private decimal _金额;
        /// <summary>
        /// 余额 is a separately stored value: setting 金额 neither recomputes nor notifies it, so
        /// whatever fills the row must set both.
        /// </summary>
        private decimal _余额;
        private string _经营分类;
        private string _收入或支出;
        private string _资产分类;
        private string _经办人;
        /// <summary>
        /// 自动记录 is an int and 是否自动记录 is a string; they are independent fields, so updating one
        /// leaves the other and its bindings unchanged.
        /// </summary>
        private int _自动记录;
        private string _操作员;
        private string _备注;
        /// <summary>
        /// 已作废 is a string flag, and no other property here depends on it.
        /// </summary>
        private string _已作废;
        private string _是否统计为费用;
        private string _是否自动记录;
        
        public int 费用记录ID
        {
            get { return _费用记录ID; }
            set
            {
                _费用记录ID = value;
                OnPropertyChanged("费用记录ID");
            }
        }
        
        public int 经营分类ID
        {
            get { return _经营分类ID; }
            set
            {
                _经营分类ID = value;
                OnPropertyChanged("经营分类ID");
            }
        }
        
        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set
            {
                _资产分类ID = value;
                OnPropertyChanged("资产分类ID");
            }
        }
        
        public DateTime 日期
        {
            get { return _日期; }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }
        
        public decimal 金额
        {
            get { return _金额; }
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }
        
        public decimal 余额
        {
            get { return _余额; }
            set
            {
                _余额 = value;
                OnPropertyChanged("余额");
            }
        }
        
        public string 经营分类
        {
            get { return _经营分类; }
            set
            {
                _经营分类 = value;
                OnPropertyChanged("经营分类");
            }
        }
        
        public string 收入或支出
        {
            get { return _收入或支出; }
            set
            {
                _收入或支出 = value;
                OnPropertyChanged("收入或支出");
            }
        }
        
        public string 资产分类
        {
            get { return _资产分类; }
            set
            {
                _资产分类 = value;
                OnPropertyChanged("资产分类");
            }
        }
        
        public string 经办人
        {
            get { return _经办人; }
            set
            {
                _经办人 = value;
                OnPropertyChanged("经办人");
            }
        }
        
        public int 自动记录
        {
            get { return _自动记录; }
            set
            {
                _自动记录 = value;
                OnPropertyChanged("自动记录");
            }
        }
        
        public string 操作员
        {
            get { return _操作员; }
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
        }
        
        public string 备注
        {
            get { return _备注; }
            set
            {
                // Storing before notifying matters, because handlers triggered by the event read
                // the new 备注.
                _备注= value;
                OnPropertyChanged("备注");
            }
        }
        
        public string 已作废
        {
            get { return _已作废; }
            set
            {
                _已作废 = value;
                OnPropertyChanged("已作废");
            }
        }
        
        public string 是否统计为费用
        {
            get { return _是否统计为费用; }
            set
            {
                _是否统计为费用 = value;
                OnPropertyChanged("是否统计为费用");
            }
        }
        
        public string 是否自动记录
        {
            get { return _是否自动记录; }
            set
            {
                _是否自动记录 = value;
                OnPropertyChanged("是否自动记录");
            }
        }
        
    }
}

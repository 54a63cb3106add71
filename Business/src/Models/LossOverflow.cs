/*
 * Holds bindable data for one document header and for a wrapper that pairs that header with its
 * Query_ZhangIn detail rows. The header's 金额 is stored as given and is not summed from the rows.
 */
using Xamarin.Forms;

namespace Business
{
    public class Query_LossOverflow_Piao : BindableObject
    {
        private int _入库票ID;
        public int 入库票ID
        {
            get { return _入库票ID; }
            set { _入库票ID = value; OnPropertyChanged("入库票ID"); }
        }

        private string _票状态;
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged("票状态"); }
        }

        private string _入库方式;
        public string 入库方式
        {
            get { return _入库方式; }
            set { _入库方式 = value; OnPropertyChanged("入库方式"); }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        /// <summary>
        /// A non-nullable DateTime, so it reads DateTime.MinValue until set.
        /// </summary>
        private System.DateTime _日期;
        public System.DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        private decimal _金额;
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
    }

    /// <summary>
    /// 一张报损报溢单：票头与明细
    /// </summary>
    public class Query_LossOverflow_ByID : BindableObject
    {
        private Query_LossOverflow_Piao _piao;
        public Query_LossOverflow_Piao piao
        {
            get { return _piao; }
            set { _piao = value; OnPropertyChanged("piao"); }
        }

        /// <summary>
        /// IList raises no collection-change events, so only assigning a whole new list raises
        /// "zhang". Adding rows to the existing list does not refresh bound views.
        /// </summary>
        private System.Collections.Generic.IList<Query_ZhangIn> _zhang;
        public System.Collections.Generic.IList<Query_ZhangIn> zhang
        {
            get { return _zhang; }
            set { _zhang = value; OnPropertyChanged("zhang"); }
        }
    }
}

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
    }

    public class Query_LossOverflow_ByID : BindableObject
    {
    }
}

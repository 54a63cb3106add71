/*
 * Holds a small bindable item with MainID, 名称 and 类别, plus a Guid string that is fixed for each
 * instance.
 */
using Xamarin.Forms;

namespace Business
{
    public class SmallItems : BindableObject
    {
        public SmallItems() { }

        public SmallItems(string 名称, string 类别)
        {
            this.名称 = 名称;
            this.类别 = 类别;
        }

        /// <summary>
        /// The initializer runs before either constructor body, so instances from both constructors
        /// get a fresh, distinct string. The private setter means no outside code can change it.
        /// </summary>
        public string Guid { get; private set; } = System.Guid.NewGuid().ToString();

        private int _MainID;
        public int MainID
        {
            get { return _MainID; }
            set { _MainID = value; OnPropertyChanged("MainID"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private string _类别;
        public string 类别
        {
            get { return _类别; }
            set { _类别 = value; OnPropertyChanged("类别"); }
        }
    }
}

/*
 * Holds the fund-flow record shown in the detail popup, taken from the navigation data and
 * announced through a property change so bindings update.
 */
using Business;
using Frame;

namespace Stock
{
    /// <summary>
    /// 资金流水详情（小窗口）
    /// </summary>
    public class LiuShuiDetailViewModel : ViewModelBase
    {
        ZiJinLiuShui _liuShui;
        public ZiJinLiuShui liuShui { get { return _liuShui; } set { _liuShui = value; OnPropertyChanged("liuShui"); } }

        public override void InitializeAsync(object navigationData)
        {
            // Navigation data of any other type becomes null through as, which leaves the popup
            // empty instead of throwing.
            liuShui = navigationData as ZiJinLiuShui;
        }
    }
}

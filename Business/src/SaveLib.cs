/*
 * Carries the four Lib fields that Biz_仓库.Save_仓库 sends under the lib parameter: 仓库ID, 仓库名称, 备注
 * and 已停用. Like Lib, each setter stores the value and then raises OnPropertyChanged with the
 * property name.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 保存仓库需要的
    /// </summary>
    public class SaveLib : BindableObject
    {
        private int _仓库ID;

        private string _仓库名称;

        private string _备注;

        private int _已停用;

        /// <summary>
        /// 仓库ID
        /// </summary>
        public int 仓库ID
        {
            set
            {
                _仓库ID = value;
                // The name string must match the property; the other three setters follow the same
                // rule.
                OnPropertyChanged("仓库ID");
            }
            get { return _仓库ID; }
        }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string 仓库名称
        {
            set
            {
                _仓库名称 = value;
                OnPropertyChanged("仓库名称");
            }
            get { return _仓库名称; }
        }

        /// <summary>
        /// 备注
        /// </summary>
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
        /// 已停用
        /// </summary>
        public int 已停用
        {
            set
            {
                _已停用 = value;
                // 已停用 is an int here, as in Lib, so values copied between the two types need no
                // conversion.
                OnPropertyChanged("已停用");
            }
            get { return _已停用; }
        }
    }
}

/*
 * Models one Lib record as a Xamarin.Forms BindableObject. Each of its nine properties keeps a
 * private backing field and raises OnPropertyChanged with its own name after assignment. Biz_仓库
 * gets lists of these from query_Lib, picks them by 仓库ID, filters them on 已停用 and searches 仓库名称 by
 * substring.
 */
using Xamarin.Forms;

namespace Business
{
    public class Lib:BindableObject
    {
        private int _仓库ID;

        private string _仓库名称;

        private string _图片编号;

        /// <summary>
        /// 面积 is held as a string; no numeric parsing is done here.
        /// </summary>
        private string _面积;

        private string _位置;

        private string _备注;

        private int _序号;

        /// <summary>
        /// 是否停用 and 已停用 are separate fields. Biz_仓库.Query_非停用 reads only 已停用 and keeps items where
        /// it is 0.
        /// </summary>
        private int _是否停用;

        private int _已停用;

        /// <summary>
        /// 仓库ID
        /// </summary>
        public int 仓库ID
        {
            set
            {
                _仓库ID = value;
                // Renaming this property means changing this string too, or bound views stop
                // updating; every setter below follows the same pattern.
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
        /// 图片编号
        /// </summary>
        public string 图片编号
        {
            set
            {
                _图片编号 = value;
                OnPropertyChanged("图片编号");
            }
            get { return _图片编号; }
        }

        /// <summary>
        /// 面积
        /// </summary>
        public string 面积
        {
            set
            {
                _面积 = value;
                OnPropertyChanged("面积");
            }
            get { return _面积; }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public string 位置
        {
            set
            {
                _位置 = value;
                OnPropertyChanged("位置");
            }
            get { return _位置; }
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
        /// 序号
        /// </summary>
        public int 序号
        {
            set
            {
                _序号 = value;
                OnPropertyChanged("序号");
            }
            get { return _序号; }
        }

        /// <summary>
        /// 是否停用
        /// </summary>
        public int 是否停用
        {
            set
            {
                _是否停用 = value;
                OnPropertyChanged("是否停用");
            }
            get { return _是否停用; }
        }

        /// <summary>
        /// 已停用
        /// </summary>
        public int 已停用
        {
            set
            {
                _已停用 = value;
                OnPropertyChanged("已停用");
            }
            get { return _已停用; }
        }
    }
}

/*
 * Represents one node of a category list as a bindable object. Each constructor creates a
 * per-instance string Guid, and the IsCheck flag lets a view bind a selection mark. Setters store
 * the value and then raise PropertyChanged. Guid's setter is private, so outside code can read the
 * identifier but never reassign it.
 */
using System;

namespace Business
{
    public class GoodsTypeQuery : Xamarin.Forms.BindableObject
    {
        private string _Guid;
        private int _分类ID;
        private int _上级ID;
        private string _分类编号;
        private string _名称;
        private string _序号;
        private string _上级分类名称;
        private bool _IsCheck;

        /// <summary>
        /// Because this property is named Guid, it hides the System.Guid type inside the class,
        /// which is why the constructors must spell out System.Guid.NewGuid().
        /// </summary>
        public string Guid
        {
            get => _Guid;
            private set
            {
                _Guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }
        public int 分类ID
        {
            get => _分类ID;
            set
            {
                _分类ID = value;
                OnPropertyChanged(nameof(分类ID));
            }
        }
        public int 上级ID
        {
            get => _上级ID;
            set
            {
                _上级ID = value;
                OnPropertyChanged(nameof(上级ID));
            }
        }
        public string 分类编号
        {
            get => _分类编号;
            set
            {
                _分类编号 = value;
                OnPropertyChanged(nameof(分类编号));
            }
        }
        public string 名称
        {
            get => _名称;
            set
            {
                _名称 = value;
                OnPropertyChanged(nameof(名称));
            }
        }
        public string 序号
        {
            get => _序号;
            set
            {
                _序号 = value;
                OnPropertyChanged(nameof(序号));
            }
        }
        public string 上级分类名称
        {
            get => _上级分类名称;
            set
            {
                _上级分类名称 = value;
                OnPropertyChanged(nameof(上级分类名称));
            }
        }

        /// <summary>
        /// Starts false and changes only when a caller assigns it; nothing in the class toggles it.
        /// </summary>
        public bool IsCheck
        {
            get => _IsCheck; set
            {
                _IsCheck = value;
                OnPropertyChanged(nameof(IsCheck));
            }
        }

        public GoodsTypeQuery()
        {
            // Gives each instance a fresh identifier string in the default hyphenated 32-hex-digit
            // form. 分类ID and 上级ID stay 0, the strings stay null and IsCheck stays false.
            Guid = System.Guid.NewGuid().ToString();
        }

        public GoodsTypeQuery(string 名称, string 分类编号)
        {
            // The parameters share the property names, so this. is needed to reach the properties;
            // without it each line would assign the parameter to itself. Going through the setters
            // also raises PropertyChanged for each value.
            this.名称 = 名称;
            this.分类编号 = 分类编号;
            Guid = System.Guid.NewGuid().ToString();
        }
    }
}

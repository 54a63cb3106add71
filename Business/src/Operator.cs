using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Operator record as loaded with the account cache. The stop flag is a string, not a bool, so
    /// callers compare it with the server's text value.
    /// </summary>
    public class Operator : BindableObject
    {
        /// <summary>
        /// 操作员ID
        /// </summary>
        private int _操作员ID;
        /// <summary>
        /// 获取或设置  操作员ID
        /// </summary>
        public int 操作员ID
        {
            get { return _操作员ID; }
            set { _操作员ID = value; OnPropertyChanged("操作员ID"); }
        }
        /// <summary>
        /// 头像图片
        /// </summary>
        private string _头像图片;
        /// <summary>
        /// 获取或设置   头像图片
        /// </summary>
        public string 头像图片
        {
            get { return _头像图片; }
            set { _头像图片 = value; OnPropertyChanged("头像图片"); }
        }
        /// <summary>
        /// 输入码
        /// </summary>
        private string _输入码;
        /// <summary>
        /// 获取或设置   输入码
        /// </summary>
        public string 输入码
        {
            get { return _输入码; }
            set { _输入码 = value; OnPropertyChanged("输入码"); }
        }
        /// <summary>
        /// 权限类别
        /// </summary>
        private string _权限类别;
        /// <summary>
        /// 获取或设置   权限类别
        /// </summary>
        public string 权限类别
        {
            get { return _权限类别; }
            set { _权限类别 = value; OnPropertyChanged("权限类别"); }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        private string _姓名;
        /// <summary>
        /// 获取或设置  姓名
        /// </summary>
        public string 姓名
        {
            get { return _姓名; }
            set { _姓名 = value; OnPropertyChanged("姓名"); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        private string _性别;
        /// <summary>
        /// 获取或设置   性别
        /// </summary>
        public string 性别
        {
            get { return _性别; }
            set { _性别 = value; OnPropertyChanged("性别"); }
        }
        /// <summary>
        /// 有效日期
        /// </summary>
        private DateTime _有效日期;
        /// <summary>
        /// 获取或设置  有效日期
        /// </summary>
        public DateTime 有效日期
        {
            get { return _有效日期; }
            set { _有效日期 = value; OnPropertyChanged("有效日期"); }
        }
        /// <summary>
        /// 联系方式
        /// </summary>
        private string _联系方式;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 联系方式
        {
            get { return _联系方式; }
            set { _联系方式 = value; OnPropertyChanged("联系方式"); }
        }
        /// <summary>
        /// 密码
        /// </summary>
        private string _密码;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 密码
        {
            get { return _密码; }
            set { _密码 = value; OnPropertyChanged("密码"); }
        }
        /// <summary>
        /// 是否停用
        /// </summary>
        private string _是否停用;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 是否停用
        {
            get { return _是否停用; }
            set { _是否停用 = value; OnPropertyChanged("是否停用"); }
        }

        /// <summary>
        /// 销售优惠限额
        /// </summary>
        private decimal _销售优惠限额;
        /// <summary>
        /// 获取或设置   销售优惠限额
        /// </summary>
        public decimal 销售优惠限额
        {
            get { return _销售优惠限额; }
            set { _销售优惠限额 = value; OnPropertyChanged("销售优惠限额"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _备注;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }



    }

    /// <summary>
    /// Minimal permission entry sent when saving: only the id and the granted flag, without the
    /// category and name that OperatorRight carries.
    /// </summary>
    public class Save_OperatorRight : BindableObject
    {
        private int _权限ID;
        /// <summary>
        /// 获取或设置  权限ID
        /// </summary>
        public int 权限ID
        {
            get { return _权限ID; }
            set { _权限ID = value; OnPropertyChanged("权限ID"); }
        }
        /// <summary>
        /// 是否有权限
        /// </summary>
        private bool _Is是否有权限;
        /// <summary>
        /// 获取或设置   是否有权限
        /// </summary>
        public bool Is是否有权限
        {
            get { return _Is是否有权限; }
            set { _Is是否有权限 = value; OnPropertyChanged("Is是否有权限"); }
        }
    }

    /// <summary>
    /// 操作员密码
    /// </summary>
    public class OperatorPass
    {
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string 操作员名称 { get; set; }
        /// <summary>
        /// 操作员密码
        /// </summary>
        public string 操作员密码 { get; set; }

        /// <summary>
        /// Plain holder with no change notification, so it is meant to be passed once and not bound
        /// to a view.
        /// </summary>
        public OperatorPass(string 操作员名称, string 操作员密码)
        {
            this.操作员名称 = 操作员名称;
            this.操作员密码 = 操作员密码;
        }
    }


    /// <summary>
    /// Fields sent when creating or editing an operator. It has no password, permission category or
    /// avatar, so those cannot be changed through this type.
    /// </summary>
    public class SaveOperator : BindableObject
    {

        /// <summary>
        /// 操作员ID
        /// </summary>
        private int _操作员ID;
        /// <summary>
        /// 获取或设置  操作员ID (为0时是新增,非0时是修改,或者是冒领)
        /// </summary>
        public int 操作员ID
        {
            // Zero means a new operator; any other value edits the operator with that id. An unset
            // object defaults to zero and is therefore treated as a new operator.
            get { return _操作员ID; }
            set { _操作员ID = value; OnPropertyChanged("操作员ID"); }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        private string _姓名;
        /// <summary>
        /// 获取或设置  姓名
        /// </summary>
        public string 姓名
        {
            get { return _姓名; }
            set { _姓名 = value; OnPropertyChanged("姓名"); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        private string _性别;
        /// <summary>
        /// 获取或设置   性别
        /// </summary>
        public string 性别
        {
            get { return _性别; }
            set { _性别 = value; OnPropertyChanged("性别"); }
        }


        /// <summary>
        /// 联系方式
        /// </summary>
        private string _联系方式;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 联系方式
        {
            get { return _联系方式; }
            set { _联系方式 = value; OnPropertyChanged("联系方式"); }
        }

        /// <summary>
        /// 是否停用
        /// </summary>
        private string _是否停用;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 是否停用
        {
            get { return _是否停用; }
            set { _是否停用 = value; OnPropertyChanged("是否停用"); }
        }

        /// <summary>
        /// 销售优惠限额
        /// </summary>
        private decimal _销售优惠限额;
        /// <summary>
        /// 获取或设置   销售优惠限额
        /// </summary>
        public decimal 销售优惠限额
        {
            get { return _销售优惠限额; }
            set { _销售优惠限额 = value; OnPropertyChanged("销售优惠限额"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _备注;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }

    /// <summary>
    /// 操作员权限
    /// </summary>
    public class OperatorRight : BindableObject
    {
        /// <summary>
        /// 权限ID is the key matched against Save_OperatorRight.权限ID when permissions are saved.
        /// </summary>
        private int _权限ID;
        /// <summary>
        /// 获取或设置  权限ID
        /// </summary>
        public int 权限ID
        {
            get { return _权限ID; }
            set { _权限ID = value; OnPropertyChanged("权限ID"); }
        }
        /// <summary>
        /// 权限类别
        /// </summary>
        private string _权限类别;
        /// <summary>
        /// 获取或设置   权限类别
        /// </summary>
        public string 权限类别
        {
            get { return _权限类别; }
            set { _权限类别 = value; OnPropertyChanged("权限类别"); }
        }
        /// <summary>
        /// 权限名称
        /// </summary>
        private string _权限名称;
        /// <summary>
        /// 获取或设置   权限名称
        /// </summary>
        public string 权限名称
        {
            get { return _权限名称; }
            set { _权限名称 = value; OnPropertyChanged("权限名称"); }
        }
        /// <summary>
        /// 是否有权限
        /// </summary>
        private bool _Is是否有权限;
        /// <summary>
        /// 获取或设置   是否有权限
        /// </summary>
        public bool Is是否有权限
        {
            // Only this flag changes per operator; the id, category and name describe the
            // permission itself.
            get { return _Is是否有权限; }
            set { _Is是否有权限 = value; OnPropertyChanged("Is是否有权限"); }
        }
    }

}

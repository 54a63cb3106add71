using Business;
using Frame;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    public class Biz_缓存
    {
    }

    /// <summary>
    /// Cached operator setup for the signed-in device. Every setter raises PropertyChanged with the
    /// property name, so bound views refresh; a new name must be passed to OnPropertyChanged
    /// exactly as the property is spelled.
    /// </summary>
    public class OperatorCache : BindableObject
    {
        /// <summary>
        /// 权限判断为真,即现在是管理员为真,操作员为假
        /// </summary>
        private bool _isPWDRight;
        /// <summary>
        /// 获取或设置   权限判断为真,即现在是管理员为真,操作员为假
        /// </summary>
        public bool isPWDRight
        {
            get { return _isPWDRight; }
            // True means the current user is an administrator and false an operator, despite the
            // name.
            set { _isPWDRight = value; OnPropertyChanged("isPWDRight"); }
        }
        /// <summary>
        /// 本机号
        /// </summary>
        private int _benJiHao;
        /// <summary>
        /// 获取或设置  本机号
        /// </summary>
        public int benJiHao
        {
            get { return _benJiHao; }
            set { _benJiHao = value; OnPropertyChanged("benJiHao"); }
        }
        /// <summary>
        /// 品类
        /// </summary>
        private IList<CustomerType> _customerTypeList;
        /// <summary>
        /// 获取或设置   品类
        /// </summary>
        public IList<CustomerType> customerTypeList
        {
            get { return _customerTypeList; }
            // Replacing the list raises a change notification, but adding to or removing from the
            // list in place does not, because IList raises no events.
            set { _customerTypeList = value; OnPropertyChanged("customerTypeList"); }
        }
        /// <summary>
        /// 仓库
        /// </summary>
        private IList<Lib> _libList;
        /// <summary>
        /// 获取或设置   仓库
        /// </summary>
        public IList<Lib> libList
        {
            get { return _libList; }
            set { _libList = value; OnPropertyChanged("libList"); }
        }
        /// <summary>
        /// 收价选项
        /// </summary>
        private IList<string> _shouJiaXuanXiang;
        /// <summary>
        /// 获取或设置  收价选项
        /// </summary>
        public IList<string> shouJiaXuanXiang
        {
            get { return _shouJiaXuanXiang; }
            set { _shouJiaXuanXiang = value; OnPropertyChanged("shouJiaXuanXiang"); }
        }

        /// <summary>
        /// Permission entries for the current operator; see OperatorRight.Is是否有权限 for the per-entry
        /// flag.
        /// </summary>
        private IList<OperatorRight> _operatorRightList;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public IList<OperatorRight> operatorRightList
        {
            get { return _operatorRightList; }
            set { _operatorRightList = value; OnPropertyChanged("operatorRightList"); }
        }
        /// <summary>
        /// The same Global_Set type that Biz_设置 reads and saves, so a value loaded there can be
        /// stored here unchanged.
        /// </summary>
        private Frame.Global_Set _globalSet;
        /// <summary>
        /// 获取或设置 
        /// </summary>
        public Frame.Global_Set globalSet
        {
            get { return _globalSet; }
            set { _globalSet = value; OnPropertyChanged("globalSet"); }
        }

    }

    /// <summary>
    /// 程序启动的默认初始化参数
    /// </summary>
    public class AppInitSetting : BindableObject
    {
        /// <summary>
        /// 通知信息
        /// </summary>
        private string _通知信息;
        /// <summary>
        /// 获取或设置  通知信息
        /// </summary>
        public string 通知信息
        {
            get { return _通知信息; }
            set { _通知信息 = value; OnPropertyChanged("通知信息"); }
        }
        /// <summary>
        /// 服务端地址
        /// </summary>
        private string _服务端地址;
        /// <summary>
        /// 获取或设置 服务端地址
        /// </summary>
        public string 服务端地址
        {
            get { return _服务端地址; }
            set { _服务端地址 = value; OnPropertyChanged("服务端地址"); }
        }
        /// <summary>
        /// 试用卡号
        /// </summary>
        private string _试用卡号;
        /// <summary>
        /// 获取或设置   试用卡号
        /// </summary>
        public string 试用卡号
        {
            get { return _试用卡号; }
            set { _试用卡号 = value; OnPropertyChanged("试用卡号"); }
        }
        /// <summary>
        /// 试用卡号密码
        /// </summary>
        private string _试用卡号密码;
        /// <summary>
        /// 获取或设置   试用卡号密码
        /// </summary>
        public string 试用卡号密码
        {
            get { return _试用卡号密码; }
            set { _试用卡号密码 = value; OnPropertyChanged("试用卡号密码"); }
        }
        /// <summary>
        /// 试用操作员名称
        /// </summary>
        private string _试用操作员名称;
        /// <summary>
        /// 获取或设置   试用操作员名称
        /// </summary>
        public string 试用操作员名称
        {
            get { return _试用操作员名称; }
            set { _试用操作员名称 = value; OnPropertyChanged("试用操作员名称"); }
        }
        /// <summary>
        /// 试用操作员密码
        /// </summary>
        private string _试用操作员密码;
        /// <summary>
        /// 获取或设置   试用操作员密码
        /// </summary>
        public string 试用操作员密码
        {
            get { return _试用操作员密码; }
            set { _试用操作员密码 = value; OnPropertyChanged("试用操作员密码"); }
        }
        /// <summary>
        /// 强制升级
        /// </summary>
        private bool _强制升级;
        /// <summary>
        /// 获取或设置 强制升级
        /// </summary>
        public bool 强制升级
        {
            get { return _强制升级; }
            set { _强制升级 = value; OnPropertyChanged("强制升级"); }
        }
        /// <summary>
        /// 强制升级最高版本
        /// </summary>
        private decimal _强制升级最高版本;
        /// <summary>
        /// 获取或设置  强制升级最高版本
        /// </summary>
        public decimal 强制升级最高版本
        {
            // Compared as a decimal, so a version string has to be parsed to a number before it
            // can be checked against this value.
            get { return _强制升级最高版本; }
            set { _强制升级最高版本 = value; OnPropertyChanged("强制升级最高版本"); }
        }
        /// <summary>
        /// 强制升级下载路径
        /// </summary>
        private string _强制升级下载路径;
        /// <summary>
        /// 获取或设置 强制升级下载路径
        /// </summary>
        public string 强制升级下载路径
        {
            get { return _强制升级下载路径; }
            set { _强制升级下载路径 = value; OnPropertyChanged("强制升级下载路径"); }
        }
        /// <summary>
        /// 严重错误
        /// </summary>
        private string _严重错误;
        /// <summary>
        /// 获取或设置  严重错误 
        /// </summary>
        public string 严重错误
        {
            get { return _严重错误; }
            set { _严重错误 = value; OnPropertyChanged("严重错误"); }
        }

        /// <summary>
        /// 当前可使用服务器列表
        /// </summary>
        private IList<ServiceInit> _服务器List;
        /// <summary>
        /// 获取或设置   当前可使用服务器列表
        /// </summary>
        public IList<ServiceInit> 服务器List
        {
            get { return _服务器List; }
            set { _服务器List = value; OnPropertyChanged("服务器List"); }
        }



    }

    /// <summary>
    /// 帐套的缓存
    /// </summary>
    public class AccountCache : BindableObject
    {
        /// <summary>
        /// 这个一定要是明文,加密的话将无法拼接URL
        /// </summary>
        private string _safetyPassword;
        /// <summary>
        /// 这个一定要是明文,加密的话将无法拼接URL
        /// </summary>
        public string safetyPassword
        {
            // Kept in plain text because it is joined into request URLs; encrypting it would break
            // URL building.
            get { return _safetyPassword; }
            set { _safetyPassword = value; OnPropertyChanged("safetyPassword"); }
        }
        /// <summary>
        /// 帐套
        /// </summary>
        private string _zhangTao;
        /// <summary>
        /// 获取或设置   帐套
        /// </summary>
        public string zhangTao
        {
            get { return _zhangTao; }
            set { _zhangTao = value; OnPropertyChanged("zhangTao"); }
        }
        /// <summary>
        /// 软件类型
        /// </summary>
        private string _softType;
        /// <summary>
        /// 获取或设置   软件类型
        /// </summary>
        public string softType
        {
            get { return _softType; }
            set { _softType = value; OnPropertyChanged("softType"); }
        }
        /// <summary>
        /// 帐套列表
        /// </summary>
        private IList<string> _zhangTaoList;
        /// <summary>
        /// 获取或设置   
        /// </summary>
        public IList<string> zhangTaoList
        {
            get { return _zhangTaoList; }
            set { _zhangTaoList = value; OnPropertyChanged("zhangTaoList"); }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        private IList<Operator> _operatorList;
        /// <summary>
        /// 获取或设置  
        /// </summary>
        public IList<Operator> operatorList
        {
            get { return _operatorList; }
            set { _operatorList = value; OnPropertyChanged("operatorList"); }
        }

        /// <summary>
        /// 到期天数
        /// </summary>
        private int _DaoQiTianShu;
        /// <summary>
        /// 获取或设置  到期天数
        /// </summary>
        public int DaoQiTianShu
        {
            // Number of days until expiry, as returned by the server; zero is also the default
            // when the server sends nothing.
            get { return _DaoQiTianShu; }
            set { _DaoQiTianShu = value; OnPropertyChanged("DaoQiTianShu"); }
        }

    }
    /// <summary>
    /// 当前可用服务器信息
    /// </summary>
    public class ServiceInit :BindableObject
    {
        /// <summary>
        /// One server the client may connect to. The trial card and operator fields let a user sign
        /// in against that server without registering.
        /// </summary>
        private string _服务器名称;
        /// <summary>
        /// 获取或设置   服务器名称
        /// </summary>
        public string 服务器名称
        {
            get { return _服务器名称; }
            set { _服务器名称 = value; OnPropertyChanged("服务器名称"); }
        }
        /// <summary>
        /// 服务端地址
        /// </summary>
        private string _服务端地址;
        /// <summary>
        /// 获取或设置 服务端地址
        /// </summary>
        public string 服务端地址
        {
            get { return _服务端地址; }
            set { _服务端地址 = value; OnPropertyChanged("服务端地址"); }
        }
        private string _性能测试URL;
        /// <summary>
        /// 获取或设置 
        /// </summary>
        public string 性能测试URL
        {
            get { return _性能测试URL; }
            set { _性能测试URL = value; OnPropertyChanged("性能测试URL"); }
        }
        /// <summary>
        /// 试用卡号
        /// </summary>
        private string _试用卡号;
        /// <summary>
        /// 获取或设置   试用卡号
        /// </summary>
        public string 试用卡号
        {
            get { return _试用卡号; }
            set { _试用卡号 = value; OnPropertyChanged("试用卡号"); }
        }
        /// <summary>
        /// 试用卡号密码
        /// </summary>
        private string _试用卡号密码;
        /// <summary>
        /// 获取或设置   试用卡号密码
        /// </summary>
        public string 试用卡号密码
        {
            get { return _试用卡号密码; }
            set { _试用卡号密码 = value; OnPropertyChanged("试用卡号密码"); }
        }
        /// <summary>
        /// 试用操作员名称
        /// </summary>
        private string _试用操作员名称;
        /// <summary>
        /// 获取或设置   试用操作员名称
        /// </summary>
        public string 试用操作员名称
        {
            get { return _试用操作员名称; }
            set { _试用操作员名称 = value; OnPropertyChanged("试用操作员名称"); }
        }
        /// <summary>
        /// 试用操作员密码
        /// </summary>
        private string _试用操作员密码;
        /// <summary>
        /// 获取或设置   试用操作员密码
        /// </summary>
        public string 试用操作员密码
        {
            get { return _试用操作员密码; }
            set { _试用操作员密码 = value; OnPropertyChanged("试用操作员密码"); }
        }
        /// <summary>
        /// Latency in milliseconds, presumably filled in by timing a request to 性能测试URL so the
        /// servers can be ranked.
        /// </summary>
        private double _网络延迟ms;
        /// <summary>
        /// 获取或设置 
        /// </summary>
        public double 网络延迟ms
        {
            get { return _网络延迟ms; }
            set { _网络延迟ms = value; OnPropertyChanged("网络延迟ms"); }
        }


    }



}

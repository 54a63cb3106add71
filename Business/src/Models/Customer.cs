/*
 * Defines the bindable customer models: a query row, the full customer record, the record used for
 * saving, customer types and category nodes. Every property follows one pattern: a private backing
 * field and a setter that stores the value and raises PropertyChanged with the property name as a
 * string literal. Because myNetwork's contract resolver skips only BindableObject's own members,
 * these property names are also the JSON keys exchanged with the server, so renaming one changes
 * both the binding path and the wire name. No class validates or converts values; each setter
 * stores exactly what it is given.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Holds customer type, category and default salesperson as strings, where Customer holds
    /// 顾客类型ID and 默认业务员ID as ints; apart from phone and address it has no contact fields.
    /// </summary>
    public class CustomerQuery : BindableObject
    {
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, including when the value is
        /// unchanged and when the JSON reader fills the object.
        /// </summary>
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            // The string passed to OnPropertyChanged must match the property name exactly; a
            // mismatch leaves bindings to 顾客ID stale and raises no error.
            set { _顾客ID = value; OnPropertyChanged("顾客ID"); }
        }

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        /// <summary>
        /// 顾客类型, 分类 and 默认业务员 are plain text here, so they cannot be used where an ID is expected.
        /// </summary>
        private string _顾客类型;
        public string 顾客类型
        {
            get { return _顾客类型; }
            set { _顾客类型 = value; OnPropertyChanged("顾客类型"); }
        }

        private string _分类;
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        private string _默认业务员;
        public string 默认业务员
        {
            get { return _默认业务员; }
            set { _默认业务员 = value; OnPropertyChanged("默认业务员"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged("顾客地址"); }
        }

        private string _所属区域;
        public string 所属区域
        {
            get { return _所属区域; }
            set { _所属区域 = value; OnPropertyChanged("所属区域"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _顾客备注;
        public string 顾客备注
        {
            get { return _顾客备注; }
            set { _顾客备注 = value; OnPropertyChanged("顾客备注"); }
        }

        /// <summary>
        /// 积分 and the balance fields are decimal, so amounts keep their exact decimal digits.
        /// </summary>
        private decimal _积分;
        public decimal 积分
        {
            get { return _积分; }
            set { _积分 = value; OnPropertyChanged("积分"); }
        }

        private decimal _应收额;
        public decimal 应收额
        {
            get { return _应收额; }
            set { _应收额 = value; OnPropertyChanged("应收额"); }
        }

        private decimal _预收款;
        public decimal 预收款
        {
            get { return _预收款; }
            set { _预收款 = value; OnPropertyChanged("预收款"); }
        }

        /// <summary>
        /// This row carries both current balances and the 期初 amounts, like Customer does.
        /// </summary>
        private decimal _期初应收额;
        public decimal 期初应收额
        {
            get { return _期初应收额; }
            set { _期初应收额 = value; OnPropertyChanged("期初应收额"); }
        }

        private decimal _期初预收额;
        public decimal 期初预收额
        {
            get { return _期初预收额; }
            set { _期初预收额 = value; OnPropertyChanged("期初预收额"); }
        }

        /// <summary>
        /// 已停用 and 是否允许欠款 are ints, not bools; nothing here limits them to particular values, and
        /// the JSON carries them as numbers.
        /// </summary>
        private int _已停用;
        public int 已停用
        {
            get { return _已停用; }
            set { _已停用 = value; OnPropertyChanged("已停用"); }
        }

        private int _是否允许欠款;
        public int 是否允许欠款
        {
            get { return _是否允许欠款; }
            set { _是否允许欠款 = value; OnPropertyChanged("是否允许欠款"); }
        }
    }

    /// <summary>
    /// The full customer record, with IDs for type, default asset category and salesperson, plus
    /// contact details, credit settings and current balances; CustomerAndCustomerType wraps this
    /// type.
    /// </summary>
    public class Customer : BindableObject
    {
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged("顾客ID"); }
        }

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        /// <summary>
        /// 条码 and 证件号码 are strings, so leading zeros are kept.
        /// </summary>
        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _证件号码;
        public string 证件号码
        {
            get { return _证件号码; }
            set { _证件号码 = value; OnPropertyChanged("证件号码"); }
        }

        private int _顾客类型ID;
        public int 顾客类型ID
        {
            get { return _顾客类型ID; }
            set { _顾客类型ID = value; OnPropertyChanged("顾客类型ID"); }
        }

        private string _所属区域;
        public string 所属区域
        {
            get { return _所属区域; }
            set { _所属区域 = value; OnPropertyChanged("所属区域"); }
        }

        /// <summary>
        /// DateTime fields are not nullable, so an unset 开户日期 or 生日 holds DateTime.MinValue and is
        /// still serialized and sent.
        /// </summary>
        private DateTime _开户日期;
        public DateTime 开户日期
        {
            get { return _开户日期; }
            set { _开户日期 = value; OnPropertyChanged("开户日期"); }
        }

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged("顾客地址"); }
        }

        private decimal _期初应收额;
        public decimal 期初应收额
        {
            get { return _期初应收额; }
            set { _期初应收额 = value; OnPropertyChanged("期初应收额"); }
        }

        private decimal _期初预收额;
        public decimal 期初预收额
        {
            get { return _期初预收额; }
            set { _期初预收额 = value; OnPropertyChanged("期初预收额"); }
        }

        private string _顾客备注;
        public string 顾客备注
        {
            get { return _顾客备注; }
            set { _顾客备注 = value; OnPropertyChanged("顾客备注"); }
        }

        /// <summary>
        /// 是否正式会员, 是否允许欠款, 已停用 and 是否默认顾客 are int fields; the model attaches no meaning to any
        /// value.
        /// </summary>
        private int _是否正式会员;
        public int 是否正式会员
        {
            get { return _是否正式会员; }
            set { _是否正式会员 = value; OnPropertyChanged("是否正式会员"); }
        }

        private int _是否允许欠款;
        public int 是否允许欠款
        {
            get { return _是否允许欠款; }
            set { _是否允许欠款 = value; OnPropertyChanged("是否允许欠款"); }
        }

        private int _已停用;
        public int 已停用
        {
            get { return _已停用; }
            set { _已停用 = value; OnPropertyChanged("已停用"); }
        }

        private int _是否默认顾客;
        public int 是否默认顾客
        {
            get { return _是否默认顾客; }
            set { _是否默认顾客 = value; OnPropertyChanged("是否默认顾客"); }
        }

        private DateTime _生日;
        public DateTime 生日
        {
            get { return _生日; }
            set { _生日 = value; OnPropertyChanged("生日"); }
        }

        /// <summary>
        /// 选定价格 is free text; the model defines no list of allowed values.
        /// </summary>
        private string _选定价格;
        public string 选定价格
        {
            get { return _选定价格; }
            set { _选定价格 = value; OnPropertyChanged("选定价格"); }
        }

        private int _默认资产分类ID;
        public int 默认资产分类ID
        {
            get { return _默认资产分类ID; }
            set { _默认资产分类ID = value; OnPropertyChanged("默认资产分类ID"); }
        }

        private int _默认业务员ID;
        public int 默认业务员ID
        {
            get { return _默认业务员ID; }
            set { _默认业务员ID = value; OnPropertyChanged("默认业务员ID"); }
        }

        private string _传真号;
        public string 传真号
        {
            get { return _传真号; }
            set { _传真号 = value; OnPropertyChanged("传真号"); }
        }

        /// <summary>
        /// Email and QQ accept any text, including null, with no format check.
        /// </summary>
        private string _Email;
        public string Email
        {
            get { return _Email; }
            set { _Email = value; OnPropertyChanged("Email"); }
        }

        private string _QQ;
        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; OnPropertyChanged("QQ"); }
        }

        private string _联系人;
        public string 联系人
        {
            get { return _联系人; }
            set { _联系人 = value; OnPropertyChanged("联系人"); }
        }

        private string _联系方式2;
        public string 联系方式2
        {
            get { return _联系方式2; }
            set { _联系方式2 = value; OnPropertyChanged("联系方式2"); }
        }

        /// <summary>
        /// 欠款限额 is stored apart from 是否允许欠款; nothing here ties the two together.
        /// </summary>
        private decimal _欠款限额;
        public decimal 欠款限额
        {
            get { return _欠款限额; }
            set { _欠款限额 = value; OnPropertyChanged("欠款限额"); }
        }

        /// <summary>
        /// 应收额, 预收款, 积分 and 储值金额 exist in Customer but not in Customer_Save, so a request built
        /// from Customer_Save never carries these balances.
        /// </summary>
        private decimal _应收额;
        public decimal 应收额
        {
            get { return _应收额; }
            set { _应收额 = value; OnPropertyChanged("应收额"); }
        }

        private decimal _预收款;
        public decimal 预收款
        {
            get { return _预收款; }
            set { _预收款 = value; OnPropertyChanged("预收款"); }
        }

        private decimal _积分;
        public decimal 积分
        {
            get { return _积分; }
            set { _积分 = value; OnPropertyChanged("积分"); }
        }

        private decimal _储值金额;
        public decimal 储值金额
        {
            get { return _储值金额; }
            set { _储值金额 = value; OnPropertyChanged("储值金额"); }
        }
    }

    /// <summary>
    /// The editable customer fields: the same set as Customer minus 是否默认顾客 and the four
    /// current-balance fields, plus 分类编号.
    /// </summary>
    public class Customer_Save : BindableObject
    {
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged("顾客ID"); }
        }

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _证件号码;
        public string 证件号码
        {
            get { return _证件号码; }
            set { _证件号码 = value; OnPropertyChanged("证件号码"); }
        }

        private int _顾客类型ID;
        public int 顾客类型ID
        {
            get { return _顾客类型ID; }
            set { _顾客类型ID = value; OnPropertyChanged("顾客类型ID"); }
        }

        /// <summary>
        /// 分类编号 has the same name and type as CustomerTree.分类编号; Customer has no such field.
        /// </summary>
        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _所属区域;
        public string 所属区域
        {
            get { return _所属区域; }
            set { _所属区域 = value; OnPropertyChanged("所属区域"); }
        }

        /// <summary>
        /// As in Customer, 开户日期 and 生日 hold DateTime.MinValue if they are not set before sending.
        /// </summary>
        private DateTime _开户日期;
        public DateTime 开户日期
        {
            get { return _开户日期; }
            set { _开户日期 = value; OnPropertyChanged("开户日期"); }
        }

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged("顾客地址"); }
        }

        /// <summary>
        /// Of the money fields, only the two 期初 amounts and 欠款限额 are in this model.
        /// </summary>
        private decimal _期初应收额;
        public decimal 期初应收额
        {
            get { return _期初应收额; }
            set { _期初应收额 = value; OnPropertyChanged("期初应收额"); }
        }

        private decimal _期初预收额;
        public decimal 期初预收额
        {
            get { return _期初预收额; }
            set { _期初预收额 = value; OnPropertyChanged("期初预收额"); }
        }

        private string _顾客备注;
        public string 顾客备注
        {
            get { return _顾客备注; }
            set { _顾客备注 = value; OnPropertyChanged("顾客备注"); }
        }

        private int _是否正式会员;
        public int 是否正式会员
        {
            get { return _是否正式会员; }
            set { _是否正式会员 = value; OnPropertyChanged("是否正式会员"); }
        }

        private int _是否允许欠款;
        public int 是否允许欠款
        {
            get { return _是否允许欠款; }
            set { _是否允许欠款 = value; OnPropertyChanged("是否允许欠款"); }
        }

        private int _已停用;
        public int 已停用
        {
            get { return _已停用; }
            set { _已停用 = value; OnPropertyChanged("已停用"); }
        }

        private DateTime _生日;
        public DateTime 生日
        {
            get { return _生日; }
            set { _生日 = value; OnPropertyChanged("生日"); }
        }

        private string _选定价格;
        public string 选定价格
        {
            get { return _选定价格; }
            set { _选定价格 = value; OnPropertyChanged("选定价格"); }
        }

        private int _默认资产分类ID;
        public int 默认资产分类ID
        {
            get { return _默认资产分类ID; }
            set { _默认资产分类ID = value; OnPropertyChanged("默认资产分类ID"); }
        }

        private int _默认业务员ID;
        public int 默认业务员ID
        {
            get { return _默认业务员ID; }
            set { _默认业务员ID = value; OnPropertyChanged("默认业务员ID"); }
        }

        /// <summary>
        /// The contact fields from 传真号 to 联系方式2 match Customer one for one, so the same binding
        /// paths work on either model.
        /// </summary>
        private string _传真号;
        public string 传真号
        {
            get { return _传真号; }
            set { _传真号 = value; OnPropertyChanged("传真号"); }
        }

        private string _Email;
        public string Email
        {
            get { return _Email; }
            set { _Email = value; OnPropertyChanged("Email"); }
        }

        private string _QQ;
        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; OnPropertyChanged("QQ"); }
        }

        private string _联系人;
        public string 联系人
        {
            get { return _联系人; }
            set { _联系人 = value; OnPropertyChanged("联系人"); }
        }

        private string _联系方式2;
        public string 联系方式2
        {
            get { return _联系方式2; }
            set { _联系方式2 = value; OnPropertyChanged("联系方式2"); }
        }

        private decimal _欠款限额;
        public decimal 欠款限额
        {
            get { return _欠款限额; }
            set { _欠款限额 = value; OnPropertyChanged("欠款限额"); }
        }
    }

    /// <summary>
    /// Customer type whose 顾客类型ID has the same name and type as Customer.顾客类型ID; 折扣 is a decimal
    /// whose scale the model does not fix.
    /// </summary>
    public class CustomerType : BindableObject
    {
        /// <summary>
        /// The parameterless constructor lets the type be created empty, as Newtonsoft.Json does
        /// when it reads a server reply.
        /// </summary>
        public CustomerType() { }

        /// <summary>
        /// Assigns through the properties, so each assignment raises PropertyChanged; 折扣 and 备注
        /// stay at 0 and null.
        /// </summary>
        public CustomerType(int 顾客类型ID, string 类型名称)
        {
            this.顾客类型ID = 顾客类型ID;
            this.类型名称 = 类型名称;
        }

        private int _顾客类型ID;
        public int 顾客类型ID
        {
            get { return _顾客类型ID; }
            set { _顾客类型ID = value; OnPropertyChanged("顾客类型ID"); }
        }

        private string _类型名称;
        public string 类型名称
        {
            get { return _类型名称; }
            set { _类型名称 = value; OnPropertyChanged("类型名称"); }
        }

        private decimal _折扣;
        public decimal 折扣
        {
            get { return _折扣; }
            set { _折扣 = value; OnPropertyChanged("折扣"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }

    /// <summary>
    /// Pairs a Customer with a CustomerTree node in one bindable object; both start null, and
    /// neither setter checks for null.
    /// </summary>
    public class CustomerAndCustomerType : BindableObject
    {
        private Customer _customer;
        /// <summary>
        /// The property name is lower case, so its JSON key and binding path are "customer".
        /// </summary>
        public Customer customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }

        private CustomerTree _CustomerTree;
        public CustomerTree CustomerTree
        {
            get { return _CustomerTree; }
            set { _CustomerTree = value; OnPropertyChanged("CustomerTree"); }
        }
    }

    /// <summary>
    /// A category node holding a code and a name; the class itself has no parent or child links.
    /// </summary>
    public class CustomerTree : BindableObject
    {
        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
    }
}

/*
 * Represents one order line, flattened with its order header, product and warehouse details into a
 * single bindable row. Every property writes its private field and raises a change notification
 * under a fixed string name, so any assignment refreshes bound views. The constructor stamps each
 * instance with a fresh GUID string that only the class itself can set. Clone produces a shallow
 * copy that keeps that GUID, because no constructor runs for the copy. No property derives its
 * value from another: amounts, prices, flags and counts are all stored exactly as assigned.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单帐
    /// </summary>
    public class QueryZhangOutOrder : BindableObject
    {
        /// <summary>
        /// Holds the per-instance key. It is set once in the constructor through the private
        /// setter, and Clone copies it unchanged.
        /// </summary>
        private string _Guid;
        /// <summary>
        /// 订单帐ID through 折扣, together with 金额, hold the values of the single line this row stands
        /// for.
        /// </summary>
        private int _订单帐ID;
        private int _订单票ID;
        private int _商品ID;
        private decimal _数量;
        private decimal _售价;
        private string _帐备注;
        private decimal _折扣;
        /// <summary>
        /// 顾客ID through 单据号 repeat the header properties of PiaoOutOrder. Every line of the same
        /// order therefore carries its own copy, and changing one row does not update the others.
        /// </summary>
        private int _顾客ID;
        private string _票号;
        private DateTime _交货日期;
        private DateTime _录入日期;
        private string _经办人;
        private int _强制仓库ID;
        private int _品种数;
        private decimal _订单金额;
        private decimal _金额;
        private string _操作员;
        private string _备注;
        private string _状态;
        private string _单据号;
        /// <summary>
        /// 图片 holds an ImageSource reference; Clone shares this same reference with the copy
        /// instead of creating a new image.
        /// </summary>
        private ImageSource _图片;
        /// <summary>
        /// 拼音码 through 启用序列号 are product attributes stored on the row itself; nothing here reloads
        /// them when 商品ID changes.
        /// </summary>
        private string _拼音码;
        private string _条码;
        private string _品名;
        private string _规格;
        /// <summary>
        /// 单位 and 副单位 are separate strings, and 副单位比率 is the only numeric link between them; no
        /// conversion uses it in this class.
        /// </summary>
        private string _单位;
        private decimal _零售价;
        private decimal _参考售价;
        /// <summary>
        /// Flags such as 是否特价商品, 已停用, 不计算库存 and 启用序列号 are plain ints. Any int value is accepted,
        /// and nothing here maps them to booleans.
        /// </summary>
        private int _是否特价商品;
        private decimal _特价;
        private decimal _预警下限;
        private string _品牌;
        private int _已停用;
        private string _商品备注;
        private string _分类编号;
        /// <summary>
        /// Like every string field here, 副单位 is null until assigned.
        /// </summary>
        private string _副单位;
        private decimal _副单位比率;
        private decimal _普通限价;
        private decimal _最低限价;
        private decimal _默认进价;
        private decimal _商品折扣;
        private decimal _参考价2;
        private decimal _参考价3;
        private decimal _库存总金额;
        private int _不计算库存;
        private decimal _积分金额;
        private string _商家编码;
        private int _启用序列号;
        /// <summary>
        /// Warehouse id and name are independent fields; setting 仓库ID does not update 仓库名称.
        /// </summary>
        private int _仓库ID;
        private string _仓库名称;

        /// <summary>
        /// Runs for each new instance. A MemberwiseClone copy skips it, which is why clones share
        /// the source's Guid.
        /// </summary>
        public QueryZhangOutOrder()
        {
            // Guid.NewGuid().ToString() yields the 36-character hyphenated form. This gives each
            // constructed row a distinct key even while 订单帐ID is still 0 or repeats across rows.
            this.Guid = System.Guid.NewGuid().ToString();


        }



        /// <summary>
        /// 自动生成
        /// </summary>
        public string Guid
        {
            get => _Guid;
            // Private setter: code outside the class can read Guid but cannot replace it after
            // construction.
            private set
            {
                _Guid = value;

                // This notification fires only during construction, before any handler can be
                // attached to the new object.
                OnPropertyChanged("Guid");
            }
        }


        #region 订单帐ID
        /// <summary>
        /// 订单帐ID
        /// </summary>
        public int 订单帐ID
        {
            // As with every setter in this class, no equality check is made, so reassigning the
            // same value still raises PropertyChanged.
            set
            {
                _订单帐ID = value;

                OnPropertyChanged("订单帐ID");
            }
            get
            {
                return _订单帐ID;

            }
        }
        #endregion

        #region 订单票ID
        /// <summary>
        /// 订单票ID
        /// </summary>
        public int 订单票ID
        {
            set
            {
                _订单票ID = value;

                // The notification name is a string literal. It must stay identical to the
                // property name when renaming, or bound views stop updating.
                OnPropertyChanged("订单票ID");
            }
            get
            {
                return _订单票ID;

            }
        }
        #endregion

        #region 商品ID
        /// <summary>
        /// 商品ID
        /// </summary>
        public int 商品ID
        {
            set
            {
                _商品ID = value;

                OnPropertyChanged("商品ID");
            }
            get
            {
                return _商品ID;

            }
        }
        #endregion

        #region 数量
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量
        {
            // 数量 is decimal, so fractional quantities are allowed; neither a negative value nor
            // zero is rejected.
            set
            {
                _数量 = value;

                OnPropertyChanged("数量");
            }
            get
            {
                return _数量;

            }
        }
        #endregion

        #region 售价
        /// <summary>
        /// 售价
        /// </summary>
        public decimal 售价
        {
            set
            {
                // 售价 is stored as given; changing it does not recompute 金额 or 订单金额.
                _售价 = value;

                OnPropertyChanged("售价");
            }
            get
            {
                return _售价;

            }
        }
        #endregion

        #region 帐备注
        /// <summary>
        /// 帐备注
        /// </summary>
        public string 帐备注
        {
            set
            {
                // 帐备注 belongs to the line and is kept apart from the header's 备注 and the product's
                // 商品备注.
                _帐备注 = value;

                OnPropertyChanged("帐备注");
            }
            get
            {
                return _帐备注;

            }
        }
        #endregion

        #region 折扣
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal 折扣
        {
            set
            {
                // 折扣 is not applied to 售价 anywhere in this class; any discount arithmetic happens
                // outside it.
                _折扣 = value;

                OnPropertyChanged("折扣");
            }
            get
            {
                return _折扣;

            }
        }
        #endregion

        #region 顾客ID
        /// <summary>
        /// 顾客ID
        /// </summary>
        public int 顾客ID
        {
            set
            {
                // Each row holds its own 顾客ID. Rows of one order can disagree if they are filled
                // inconsistently, since nothing here cross-checks them.
                _顾客ID = value;

                OnPropertyChanged("顾客ID");
            }
            get
            {
                return _顾客ID;

            }
        }
        #endregion

        #region 票号
        /// <summary>
        /// 票号
        /// </summary>
        public string 票号
        {
            set
            {
                _票号 = value;

                OnPropertyChanged("票号");
            }
            get
            {
                return _票号;

            }
        }
        #endregion

        #region 交货日期
        /// <summary>
        /// 交货日期
        /// </summary>
        public DateTime 交货日期
        {
            set
            {
                // An unset date reads as DateTime.MinValue, the default for DateTime.
                _交货日期 = value;

                OnPropertyChanged("交货日期");
            }
            get
            {
                return _交货日期;

            }
        }
        #endregion

        #region 录入日期
        /// <summary>
        /// 录入日期
        /// </summary>
        public DateTime 录入日期
        {
            set
            {
                // 录入日期 and 交货日期 are not ordered against each other; any two dates are accepted.
                _录入日期 = value;

                OnPropertyChanged("录入日期");
            }
            get
            {
                return _录入日期;

            }
        }
        #endregion

        #region 经办人
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人
        {
            set
            {
                _经办人 = value;

                OnPropertyChanged("经办人");
            }
            get
            {
                return _经办人;

            }
        }
        #endregion

        #region 强制仓库ID
        /// <summary>
        /// 强制仓库ID
        /// </summary>
        public int 强制仓库ID
        {
            set
            {
                _强制仓库ID = value;

                OnPropertyChanged("强制仓库ID");
            }
            get
            {
                return _强制仓库ID;

            }
        }
        #endregion

        #region 品种数
        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            set
            {
                // 品种数 is a header count repeated on the line; it is not counted from any
                // collection here.
                _品种数 = value;

                OnPropertyChanged("品种数");
            }
            get
            {
                return _品种数;

            }
        }
        #endregion

        #region 订单金额
        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal 订单金额
        {
            set
            {
                // 订单金额 and 金额 are separate fields with no relation kept between them, so each must
                // be assigned on its own.
                _订单金额 = value;

                OnPropertyChanged("订单金额");
            }
            get
            {
                return _订单金额;

            }
        }
        #endregion

        #region 金额
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额
        {
            set
            {
                _金额 = value;

                OnPropertyChanged("金额");
            }
            get
            {
                return _金额;

            }
        }
        #endregion

        #region 操作员
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员
        {
            set
            {
                _操作员 = value;

                OnPropertyChanged("操作员");
            }
            get
            {
                return _操作员;

            }
        }
        #endregion

        #region 备注
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            set
            {
                // The header note is stored per row like the other header fields.
                _备注 = value;

                OnPropertyChanged("备注");
            }
            get
            {
                return _备注;

            }
        }
        #endregion

        #region 状态
        /// <summary>
        /// 状态
        /// </summary>
        public string 状态
        {
            set
            {
                // 状态 is free text; no allowed values are enforced.
                _状态 = value;

                OnPropertyChanged("状态");
            }
            get
            {
                return _状态;

            }
        }
        #endregion

        #region 单据号
        /// <summary>
        /// 单据号
        /// </summary>
        public string 单据号
        {
            set
            {
                _单据号 = value;

                OnPropertyChanged("单据号");
            }
            get
            {
                return _单据号;

            }
        }
        #endregion

        #region 图片
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource 图片
        {
            set
            {
                // Assigning null is accepted and still notifies.
                _图片 = value;

                OnPropertyChanged("图片");
            }
            get
            {
                return _图片;

            }
        }
        #endregion

        #region 拼音码
        /// <summary>
        /// 拼音码
        /// </summary>
        public string 拼音码
        {
            set
            {
                _拼音码 = value;

                OnPropertyChanged("拼音码");
            }
            get
            {
                return _拼音码;

            }
        }
        #endregion

        #region 条码
        /// <summary>
        /// 条码
        /// </summary>
        public string 条码
        {
            set
            {
                // 条码 is a string, so leading zeros in a barcode are kept exactly as given.
                _条码 = value;

                OnPropertyChanged("条码");
            }
            get
            {
                return _条码;

            }
        }
        #endregion

        #region 品名
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名
        {
            set
            {
                _品名 = value;

                OnPropertyChanged("品名");
            }
            get
            {
                return _品名;

            }
        }
        #endregion

        #region 规格
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            set
            {
                _规格 = value;

                OnPropertyChanged("规格");
            }
            get
            {
                return _规格;

            }
        }
        #endregion

        #region 单位
        /// <summary>
        /// 单位
        /// </summary>
        public string 单位
        {
            set
            {
                _单位 = value;

                OnPropertyChanged("单位");
            }
            get
            {
                return _单位;

            }
        }
        #endregion

        #region 零售价
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal 零售价
        {
            set
            {
                // 零售价, 参考售价 and 售价 are independent decimals; none is chosen or copied into another
                // here.
                _零售价 = value;

                OnPropertyChanged("零售价");
            }
            get
            {
                return _零售价;

            }
        }
        #endregion

        #region 参考售价
        /// <summary>
        /// 参考售价
        /// </summary>
        public decimal 参考售价
        {
            set
            {
                _参考售价 = value;

                OnPropertyChanged("参考售价");
            }
            get
            {
                return _参考售价;

            }
        }
        #endregion

        #region 是否特价商品
        /// <summary>
        /// 是否特价商品
        /// </summary>
        public int 是否特价商品
        {
            set
            {
                // Setting 是否特价商品 to 1 only stores 1; whether 特价 then applies is not decided in
                // this class.
                _是否特价商品 = value;

                OnPropertyChanged("是否特价商品");
            }
            get
            {
                return _是否特价商品;

            }
        }
        #endregion

        #region 特价
        /// <summary>
        /// 特价
        /// </summary>
        public decimal 特价
        {
            set
            {
                _特价 = value;

                OnPropertyChanged("特价");
            }
            get
            {
                return _特价;

            }
        }
        #endregion

        #region 预警下限
        /// <summary>
        /// 预警下限
        /// </summary>
        public decimal 预警下限
        {
            set
            {
                // 预警下限 is stored only; nothing here compares it with any stock value.
                _预警下限 = value;

                OnPropertyChanged("预警下限");
            }
            get
            {
                return _预警下限;

            }
        }
        #endregion

        #region 品牌
        /// <summary>
        /// 品牌
        /// </summary>
        public string 品牌
        {
            set
            {
                _品牌 = value;

                OnPropertyChanged("品牌");
            }
            get
            {
                return _品牌;

            }
        }
        #endregion

        #region 已停用
        /// <summary>
        /// 已停用
        /// </summary>
        public int 已停用
        {
            set
            {
                // 已停用 is stored as given; a nonzero value does not stop the row from being edited
                // here.
                _已停用 = value;

                OnPropertyChanged("已停用");
            }
            get
            {
                return _已停用;

            }
        }
        #endregion

        #region 商品备注
        /// <summary>
        /// 商品备注
        /// </summary>
        public string 商品备注
        {
            set
            {
                // 商品备注 is separate from 帐备注 and 备注; each note field is assigned and notified on
                // its own.
                _商品备注 = value;

                OnPropertyChanged("商品备注");
            }
            get
            {
                return _商品备注;

            }
        }
        #endregion

        #region 分类编号
        /// <summary>
        /// 分类编号
        /// </summary>
        public string 分类编号
        {
            set
            {
                _分类编号 = value;

                OnPropertyChanged("分类编号");
            }
            get
            {
                return _分类编号;

            }
        }
        #endregion

        #region 副单位
        /// <summary>
        /// 副单位
        /// </summary>
        public string 副单位
        {
            set
            {
                _副单位 = value;

                OnPropertyChanged("副单位");
            }
            get
            {
                return _副单位;

            }
        }
        #endregion

        #region 副单位比率
        /// <summary>
        /// 副单位比率
        /// </summary>
        public decimal 副单位比率
        {
            set
            {
                // 副单位比率 is stored only. No conversion between 单位 and 副单位 happens here, and 0 is
                // accepted.
                _副单位比率 = value;

                OnPropertyChanged("副单位比率");
            }
            get
            {
                return _副单位比率;

            }
        }
        #endregion

        #region 普通限价
        /// <summary>
        /// 普通限价
        /// </summary>
        public decimal 普通限价
        {
            set
            {
                // 普通限价 and 最低限价 are not enforced against 售价 in this class.
                _普通限价 = value;

                OnPropertyChanged("普通限价");
            }
            get
            {
                return _普通限价;

            }
        }
        #endregion

        #region 最低限价
        /// <summary>
        /// 最低限价
        /// </summary>
        public decimal 最低限价
        {
            set
            {
                _最低限价 = value;

                OnPropertyChanged("最低限价");
            }
            get
            {
                return _最低限价;

            }
        }
        #endregion

        #region 默认进价
        /// <summary>
        /// 默认进价
        /// </summary>
        public decimal 默认进价
        {
            set
            {
                _默认进价 = value;

                OnPropertyChanged("默认进价");
            }
            get
            {
                return _默认进价;

            }
        }
        #endregion

        #region 商品折扣
        /// <summary>
        /// 商品折扣
        /// </summary>
        public decimal 商品折扣
        {
            set
            {
                // 商品折扣 is distinct from the line's 折扣; neither is derived from the other here.
                _商品折扣 = value;

                OnPropertyChanged("商品折扣");
            }
            get
            {
                return _商品折扣;

            }
        }
        #endregion

        #region 参考价2
        /// <summary>
        /// 参考价2
        /// </summary>
        public decimal 参考价2
        {
            set
            {
                // 参考价2 and 参考价3 are independent stored prices; neither is selected automatically
                // as 售价.
                _参考价2 = value;

                OnPropertyChanged("参考价2");
            }
            get
            {
                return _参考价2;

            }
        }
        #endregion

        #region 参考价3
        /// <summary>
        /// 参考价3
        /// </summary>
        public decimal 参考价3
        {
            set
            {
                _参考价3 = value;

                OnPropertyChanged("参考价3");
            }
            get
            {
                return _参考价3;

            }
        }
        #endregion

        #region 库存总金额
        /// <summary>
        /// 库存总金额
        /// </summary>
        public decimal 库存总金额
        {
            set
            {
                _库存总金额 = value;

                OnPropertyChanged("库存总金额");
            }
            get
            {
                return _库存总金额;

            }
        }
        #endregion

        #region 不计算库存
        /// <summary>
        /// 不计算库存
        /// </summary>
        public int 不计算库存
        {
            set
            {
                // 不计算库存 is an int flag with no range check; nothing in this class reads it.
                _不计算库存 = value;

                OnPropertyChanged("不计算库存");
            }
            get
            {
                return _不计算库存;

            }
        }
        #endregion

        #region 积分金额
        /// <summary>
        /// 积分金额
        /// </summary>
        public decimal 积分金额
        {
            set
            {
                // 积分金额 is stored only; no points are calculated here.
                _积分金额 = value;

                OnPropertyChanged("积分金额");
            }
            get
            {
                return _积分金额;

            }
        }
        #endregion

        #region 商家编码
        /// <summary>
        /// 商家编码
        /// </summary>
        public string 商家编码
        {
            set
            {
                _商家编码 = value;

                OnPropertyChanged("商家编码");
            }
            get
            {
                return _商家编码;

            }
        }
        #endregion

        #region 启用序列号
        /// <summary>
        /// 启用序列号
        /// </summary>
        public int 启用序列号
        {
            set
            {
                _启用序列号 = value;

                OnPropertyChanged("启用序列号");
            }
            get
            {
                return _启用序列号;

            }
        }
        #endregion

        #region 仓库ID
        /// <summary>
        /// 仓库ID
        /// </summary>
        public int 仓库ID
        {
            set
            {
                // 仓库ID may differ from 强制仓库ID; the class stores both without checking one against
                // the other.
                _仓库ID = value;

                OnPropertyChanged("仓库ID");
            }
            get
            {
                return _仓库ID;

            }
        }
        #endregion

        #region 仓库名称
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string 仓库名称
        {
            set
            {
                // 仓库名称 is null until assigned, even when 仓库ID is set.
                _仓库名称 = value;

                OnPropertyChanged("仓库名称");
            }
            get
            {
                return _仓库名称;

            }
        }
        #endregion
        #region Clone
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy without running the constructor. Value fields
            // are copied, while reference fields such as 图片 and the strings point at the same
            // objects, and the copy keeps the same Guid. The result is typed object, so callers
            // must cast it back to QueryZhangOutOrder.
            return this.MemberwiseClone();
        }
        #endregion
    }
}

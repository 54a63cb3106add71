/*
 * Keeps app-wide settings in a bindable object whose setters each store the new value and then
 * raise a change notification, so Xamarin.Forms bindings can follow setting edits. A separate
 * plain class records a call detail, its time and a repeat flag. A static class supplies the
 * labels for four custom goods fields. Each label is read live from
 * global_Set.Instance.goodsFileds and falls back to a fixed default when that collection is null
 * or too short.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// None of the setters compare old and new values, so assigning the current value again still
    /// raises a notification. The integer and string settings are stored without range or content
    /// checks, so zero, negative numbers, null or any text are kept as given.
    /// </summary>
    public class Global_Set : BindableObject
    {
        //启用有效期
        private bool _is启用商品有效期;
        //消费多少获得积分
        private int _消费多少元获得1积分;
        //积分小数位数
        private int _积分小数位数;
        //积分折现金
        private int _积分折现金;
        //销售方案
        private string _售价方案;
        //单品折扣与会员折扣
        private string _单品折扣与会员折扣;
        //销售个性价格
        private bool _is允许销售选择价格;
        //特价计算会员积分
        private bool _is特价商品计算会员积分;
        //售完X天删除库存
        private int _售完X天删除库存;
        //售完X天不可退货
        private int _售完X天不退货;
        //核算方式
        private string _成本核算方式;
        //启用库存区分供应商
        private bool _is启用库存区分供应商;
        //连锁模式
        private bool _is连锁模式;
        //允许销售产生负库存
        private bool _is允许销售产生负库存;
        private bool _is启用顾客积分自定义;
        private string _企业名称;

        //商品有效期
        public bool is启用商品有效期
        {
            get => _is启用商品有效期;
            set
            {
                _is启用商品有效期 = value;
                // The field is assigned before OnPropertyChanged, so a listener that reads the
                // property during the notification sees the new value. Every other setter in this
                // class keeps the same order.
                OnPropertyChanged(nameof(is启用商品有效期));
            }
        }

        //消费获得积分
        public int 消费多少元获得1积分
        {
            get => _消费多少元获得1积分;
            set
            {
                _消费多少元获得1积分 = value;
                // An assignment of 0 or a negative count is stored as is. Any code that divides
                // spending by this value must guard against 0 itself.
                OnPropertyChanged(nameof(消费多少元获得1积分));
            }
        }

        //积分小数位数
        public int 积分小数位数
        {
            get => _积分小数位数;
            set
            {
                _积分小数位数 = value;
                OnPropertyChanged(nameof(积分小数位数));
            }
        }

        //积分折现金
        public int 积分折现金
        {
            get => _积分折现金;
            set
            {
                _积分折现金 = value;
                OnPropertyChanged(nameof(积分折现金));
            }
        }

        //销售方案
        public string 售价方案
        {
            get => _售价方案;
            set
            {
                _售价方案 = value;
                // Whatever string is set here is kept unchanged. This class neither checks it
                // against a list of allowed scheme names nor rejects null.
                OnPropertyChanged(nameof(售价方案));
            }
        }

        //单品折扣与会员折扣
        public string 单品折扣与会员折扣
        {
            get => _单品折扣与会员折扣;
            set {
                _单品折扣与会员折扣 = value;
                OnPropertyChanged(nameof(单品折扣与会员折扣));
            }
        }

        //销售个性价格
        public bool is允许销售选择价格
        {
            get => _is允许销售选择价格;
            set
            {
                _is允许销售选择价格 = value;
                OnPropertyChanged(nameof(is允许销售选择价格));
            }
        }

        //特价计算会员积分
        public bool is特价商品计算会员积分
        {
            get => _is特价商品计算会员积分;
            set
            {
                _is特价商品计算会员积分 = value;
                OnPropertyChanged(nameof(is特价商品计算会员积分));
            }
        }

        //售完X天删除库存
        public int 售完X天删除库存
        {
            get => _售完X天删除库存;
            set
            {
                _售完X天删除库存 = value;
                OnPropertyChanged(nameof(售完X天删除库存));
            }
        }

        //售完X天不可退货
        public int 售完X天不退货
        {
            get => _售完X天不退货;
            set
            {
                _售完X天不退货 = value;
                OnPropertyChanged(nameof(售完X天不退货));
            } 
        }

        //核算方式
        public string 成本核算方式
        {
            get => _成本核算方式;
            set
            {
                _成本核算方式 = value;
                OnPropertyChanged(nameof(成本核算方式));
            }
        }

        //启用库存区分供应商
        public bool is启用库存区分供应商
        {
            get => _is启用库存区分供应商;
            set
            {
                _is启用库存区分供应商 = value;
                OnPropertyChanged(nameof(is启用库存区分供应商));
            }
        }

        //连锁模式
        public bool is连锁模式
        {
            get => _is连锁模式;
            set
            {
                _is连锁模式 = value;
                OnPropertyChanged(nameof(is连锁模式));
            }
        }

        //允许销售产生负库存
        public bool is允许销售产生负库存
        {
            get => _is允许销售产生负库存;
            set
            {
                _is允许销售产生负库存 = value;
                OnPropertyChanged(nameof(is允许销售产生负库存));
            }
        }
        //启用顾客积分自定义
        public bool is启用顾客积分自定义
        {
            get => _is启用顾客积分自定义;
            set
            {
                _is启用顾客积分自定义 = value;
                OnPropertyChanged(nameof(is启用顾客积分自定义));
            }
        }
        //企业名称
        public string 企业名称
        {
            get => _企业名称;
            set
            {
                _企业名称 = value;
                OnPropertyChanged(nameof(企业名称));
            }
        }
    }



    /// <summary>
    /// Unlike Global_Set, this class raises no change notifications, so a UI bound to an instance
    /// will not refresh when its properties are changed later.
    /// </summary>
    public class InterNetNote
    {
        public bool Is重复 { get; set; }
        public string str调用详细 { get; set; }
        public DateTime date调用时间 { get; set; }

        public InterNetNote(bool Is重复, string str调用详细, DateTime date调用时间)
        {
            
            // The parameters share the property names, so the this. prefix is what sends each
            // value to the property rather than back into the parameter.
            this.Is重复 = Is重复;
            this.str调用详细 = str调用详细;
            this.date调用时间 = date调用时间;
        }

        /// <summary>
        /// An instance made this way has Is重复 false, str调用详细 null and date调用时间 equal to
        /// DateTime.MinValue until its properties are set.
        /// </summary>
        public InterNetNote()
        {
        }
    }

    /// <summary>
    /// None of these properties cache their value or notify anyone, so a binding picks up changed
    /// names in goodsFileds only when it reads the property again.
    /// </summary>
    public class GoodsCustomFiledsBinding
    {
        public static string 自定义1
        {
            get
            {
                string s = "自定义1";
                // Checking for null and then Count before indexing avoids an exception. For
                // example, when goodsFileds holds 2 names, 自定义1 and 自定义2 return those names while
                // 自定义3 and 自定义4 return their defaults. A null entry in the collection is returned
                // as null.
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 1)
                {
                    s = global_Set.Instance.goodsFileds[0];
                }
                return s;
            }
        }

        public static string 自定义2
        {
            get
            {
                string s = "自定义2";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 2)
                {
                    // The property's number minus one is the index used, so 自定义2 reads position 1.
                    s = global_Set.Instance.goodsFileds[1];
                }
                return s;
            }
        }

        public static string 自定义3
        {
            get
            {
                string s = "自定义3";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 3)
                {
                    s = global_Set.Instance.goodsFileds[2];
                }
                return s;
            }
        }

        public static string 自定义4
        {
            get
            {
                string s = "自定义4";
                // This property needs at least four entries. With Count 3 or a null collection,
                // the default text 自定义4 is returned.
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 4)
                {
                    s = global_Set.Instance.goodsFileds[3];
                }
                return s;
            }
        }

    }




}

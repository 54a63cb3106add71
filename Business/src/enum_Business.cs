/*
 * Declares the enums that the Business namespace uses to pick save modes, filter states, document
 * and account kinds, menu groupings and data-clearing targets. No member is given an explicit
 * value, so each takes its position in declaration order starting at 0, and the default of each
 * enum is its first member.
 */
namespace Business
{
/// <summary>
/// Members run from 0 to 8; inserting or reordering members shifts the integer value of every later
/// member, which matters wherever these values are stored or compared as numbers.
/// </summary>
public enum Enum_SaveType
{
    审核保存,
    退出保存,
    保存,
    保存为草稿单,
    保存草稿,
    保存退出,
    直接保存,
    自动保存,
    草稿票
}

public enum GoodsState
{
    全部商品,
    特价商品,
    非特价商品,
    停用商品,
    非停用商品,
    Normal,
    显示全部
}

public enum Choose_GoodsState
{
    采购入库,
    采购退货,
    销售出库,
    销售退货,
    商品资料,
    报损,
    报溢,
    商品启用,
    选择无库存商品,
    选择有库存商品
}
public enum Enum_PiaoInState
{
    草稿,
    已入库,
    全部,
    已审核,
    待审核,
    收货完毕,
    新建
}
public enum Enum_PiaoIn入库方式
{
    采购入库,
    采购退货,
    报损,
    报溢,
    全部,
    不限,
    所有入库
}

public enum SmallItemsType
{
    单位,
    供应商分类,
    季节,
    所属区域,
    付款方式,
    开户行,
    商品品牌,
    品牌,
    城市区域,
    顾客区域
}
public enum EmployeeType
{
    全部员工,
    采购员,
    业务员,
    库管员,
    仓库人员,
    所有员工,
    销售员,
    需要提成与非提成的员工,
    需要提成的员工
}

/// <summary>
/// 预收，
/// 应收，
/// 预付，
/// 应付
/// </summary>
public enum BusyStateCustomerSupplierType
{
    /// <summary>
    /// The summary names only the first four members, which take the values 0 to 3; the blank line
    /// does not change numbering, so 预付 is 2.
    /// </summary>
    预收,
    应收,

    预付,
    应付,
    供应商,
    供应商商提货及零售,
    应付票,
    收款票界面,
    现收应收带出,
    顾客,
    预收收款管理
}

public enum GoodsCustomerSupplierType
{
    商品,
    顾客,
    供应商
}




/// <summary>
/// 采购是0，1，
/// 销售是2，3销售订单是4
/// 报损5
/// 报溢6
/// </summary>
public enum BusyStatePiaoType
{
    /// <summary>
    /// Implicit numbering gives the values the summary lists: 采购入库 0, 采购退货 1, 销售出库 2, 销售退货 3, 销售订单
    /// 4, 报损 5 and 报溢 6, and the later members continue at 7 through 14.
    /// </summary>
    采购入库,
    采购退货,
    销售出库,
    销售退货,
    销售订单,
    报损,
    报溢,
    入库临时保存,
    出库,
    报损单,
    新销售票,
    订单,
    销售单头,
    销售票,
    销售退货票
}

public enum FuKuanType
{
    采购入库,
    供应商资料,
    供应商应付,
    供应商付款,
    支付
}


public enum ZiChanType
{
    现金,
    固定资产,
    银行,
    顾客预收款,
    供应商预付款,
    积分折现,
    全部,
    银行类
}

public enum QueryAllType
{
    商品,
    客户,
    供应商,
    功能,
    Buttons,
    Customer,
    Goods,
    Supplier
}

public enum JingYingFenLeiType
{
    全部,
    收入,
    支出,
    JingYingFenvelioChu,
    JingYingShouRu,
    支出分类,
    收入分类,
    经营分类
}


public enum Lib_State
{
    全部,
    已停用,
    未停用,
    停止使用,
    启用,
    启用中,
    显示全部
}



public enum Operator_停用
{
    全部,
    已停用,
    未停用,
    Enum_正常使用,
    不限,
    停用,
    启用
}



public enum PiaoOut_XiaoShouFangShi
{
    全部,
    POS退货,
    POS销售,
    销售出库,
    销售退货,
    替换网店展示,
    未知,
    缴款,
    退货
}
public enum PiaoOut_ZhuangTai
{
    全部,
    草稿,
    已收款,
    出货,
    审核,
    未审核,
    正常,
    销售
}



/// <summary>
/// Blank lines leave numbering unchanged: 银行设置 is 0, 供应商 is 6 and 商品图片 is 12.
/// </summary>
public enum ClearDataTypes
{
    银行设置,

    顾客类型,

    积分设置,

    经营分类,


    部门资料,

    基本资料,





    供应商,
    顾客,
    员工,

    商品分类,


    仓库,

    商品,

    商品图片
};

public enum QueryCustomer_默认顾客查询条件
{
    全部顾客,
    仅默认顾客,
    非默认顾客
}

public enum PiaoOutOrderState
{
    已审核,
    已完成,
    草稿,
    全部,
    待发货,
    待改
}

public enum MenuButtonType
{
    资料,
    开单,
    查询,
    设置,
    其他,
    制单
}

public enum MenuButtonType2
{
    采购,
    销售,
    库存,
    财务,
    更多,
    资料,
    其他,
    其他业务,
    库存管理,
    财务管理,
    资料管理,
    采购单据,
    销售商务
}

public enum MenuButton_菜单或业务
{
    导航菜单,
    模块菜单,
    业务,
    全部,
    报表,
    系统菜单,
    菜单
}

public enum ShouKuanType
{
    顾客默认付款方式,
    批发销售,
    顾客应收,
    顾客预收,
    Sale_XiaoShouShouKuan,
    收付款,
    资产账户,
    销售,
    顾客
}

/// <summary>
/// With one member, 草稿 is 0 and is also the default of this enum.
/// </summary>
public enum PiaoOutStaeType
{
    草稿
}

}

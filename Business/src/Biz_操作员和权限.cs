/*
 * Holds the signed-in operator state and the fixed menu table for the app through one shared
 * instance. AllMenuButtonRight lists every menu entry and business right, each with a local ID and
 * a server right ID. The home-screen buttons are stored on the device as a comma-separated string
 * of those local IDs and mapped back to entries on read. Remembered operator passwords are kept on
 * the device as JSON under their own key and parsed again on each read.
 */
using Frame;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 当前操作员、操作员列表与权限，以及全部菜单按钮和首页按钮
    /// </summary>
    public class Biz_操作员和权限
    {
        /// <summary>
        /// Single shared instance. The implicit constructor is public, so other instances can still
        /// be created, and each reads the same device settings.
        /// </summary>
        public static Biz_操作员和权限 Instance { get; } = new Biz_操作员和权限();

        /// <summary>
        /// Key under which the home-screen button order is stored in Base_GlobalSet.
        /// </summary>
        const string 首页按钮Key = "ShouYe_MenuButtonRight";
        /// <summary>
        /// Used when nothing is stored. Each number is a MenubuttonRightID in AllMenuButtonRight,
        /// e.g. 8 resolves to 销售出库 and 43 to 更多功能.
        /// </summary>
        const string 默认首页按钮 = "8,9,22,20,1,3,5,18,43";
        const string 操作员密码Key = "OperatorPasses";

        public Operator nowOperator { get; set; }

        public IList<Operator> operators { get; set; }

        /// <summary>
        /// 记住的操作员密码（本机保存）
        /// </summary>
        public ObservableCollection<OperatorPass> OperatorPasses
        {
            // Each get deserializes a new collection from the stored JSON. Items added to or
            // removed from the returned collection are lost unless the whole collection is
            // assigned back through the setter.
            get { return JsonConvert.DeserializeObject<ObservableCollection<OperatorPass>>(Base_GlobalSet._instant.GetValueOrDefault(操作员密码Key, "")); }
            // Serializes the whole collection and overwrites the stored value.
            set { Base_GlobalSet._instant.AddOrUpdateValue(操作员密码Key, JsonConvert.SerializeObject(value)); }
        }

        public IList<OperatorRight> operatorRightList { get; set; }

        /// <summary>
        /// 全部菜单：每个按名字打开的界面一条（标题、视图模型、分组、服务端权限ID）；业务权限各一条（名称、服务端权限ID）
        /// </summary>
        public IList<MenuButtonRight> AllMenuButtonRight { get; } = new List<MenuButtonRight>
        {
            业务(51, "修改销售价权", 15),
            业务(52, "日期修改权", 235),
            业务(53, "低于进价销售权", 261),
            业务(54, "财务记录作废权", 292),
            业务(55, "赠品销售权", 298),
            业务(56, "进价利润查看权", 304),
            业务(57, "低于普通限价销售权", 319),
            业务(58, "表格工具使用权", 320),
            业务(59, "全仓库查询权", 321),
            业务(60, "单据反审核权", 325),
            业务(61, "单据审核权", 333),
            菜单(1, "商品资料", "Stock.GoodsManagerViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 267),
            菜单(2, "商品分类", "Stock.GoodsClassManagerViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 366),
            菜单(3, "顾客", "Stock.CustomerViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 270),
            菜单(4, "顾客类型", "Stock.CustomerTypeViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 271),
            菜单(5, "供应商", "Stock.SupplierViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 269),
            菜单(6, "仓库资料", "Stock.LibManagerViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 273),
            菜单(7, "员工资料", "Stock.EmployeeManagerViewModel, Stock", MenuButtonType.资料, MenuButtonType2.资料管理, 278),
            菜单(8, "销售出库", "Stock.PiaoOutViewModel, Stock", MenuButtonType.制单, MenuButtonType2.销售商务, 242),
            菜单(9, "销售退货", "Stock.PiaoOutTuiHuoViewModel, Stock", MenuButtonType.制单, MenuButtonType2.销售商务, 185),
            菜单(10, "销售订单", "Stock.PiaoOutOrderViewModel, Stock", MenuButtonType.制单, MenuButtonType2.销售商务, 323),
            菜单(11, "积分管理", "Stock.JiFenGuanLiViewModel, Stock", MenuButtonType.制单, MenuButtonType2.销售商务, 258),
            菜单(12, "报损管理", "Stock.ReportLossViewModel, Stock", MenuButtonType.制单, MenuButtonType2.库存管理, 249),
            菜单(13, "库存盘点", "Stock.PanDianMangerViewModel, Stock", MenuButtonType.制单, MenuButtonType2.库存管理, 189),
            菜单(14, "应收管理", "Stock.YingShou_GuKeManagerViewModel, Stock", MenuButtonType.制单, MenuButtonType2.财务管理, 296),
            菜单(15, "应付管理", "Stock.YingFu_SupplierManagerViewModel, Stock", MenuButtonType.制单, MenuButtonType2.财务管理, 314),
            菜单(16, "预收管理", "Stock.YuShou_GukeManagerViewModel, Stock", MenuButtonType.制单, MenuButtonType2.财务管理, 313),
            菜单(17, "资金管理", "Stock.ZiJinGuanLiViewModel, Stock", MenuButtonType.制单, MenuButtonType2.财务管理, 246),
            菜单(18, "记收入", "Stock.JingYingFenLeiListViewModel, Stock", MenuButtonType.制单, MenuButtonType2.财务管理, 246),
            菜单(19, "记支出", "Stock.JingYingFenLeiListViewModel, Stock", MenuButtonType.制单, MenuButtonType2.财务管理, 246),
            菜单(20, "库存查询", "Stock.QueryNowLibViewModel, Stock", MenuButtonType.查询, MenuButtonType2.库存管理, 284),
            菜单(21, "预警提醒", "Stock.NowLibWarningViewModel, Stock", MenuButtonType.查询, MenuButtonType2.库存管理, 329),
            菜单(22, "销售出库查询", "Stock.QueryPiaoOutViewModel, Stock", MenuButtonType.查询, MenuButtonType2.销售商务, 254),
            菜单(23, "销售统计", "Stock.QueryZhangOutViewModel, Stock", MenuButtonType.查询, MenuButtonType2.销售商务, 241),
            菜单(24, "销售明细查询", "Stock.QueryZhangOutMingXiViewModel, Stock", MenuButtonType.查询, MenuButtonType2.销售商务, 209),
            菜单(25, "销售订单查询", "Stock.QueryPiaoOutOrderViewModel, Stock", MenuButtonType.查询, MenuButtonType2.销售商务, 332),
            菜单(26, "销售订单统计", "Stock.QueryZhangOutOrderViewModel, Stock", MenuButtonType.查询, MenuButtonType2.销售商务, 332),
            菜单(27, "采购入库查询", "Stock.QueryPiaoInViewModel, Stock", MenuButtonType.查询, MenuButtonType2.采购单据, 252),
            菜单(28, "采购统计", "Stock.QueryZhangInViewModel, Stock", MenuButtonType.查询, MenuButtonType2.采购单据, 240),
            菜单(29, "采购明细查询", "Stock.QueryZhangInMingXiViewModel, Stock", MenuButtonType.查询, MenuButtonType2.采购单据, 240),
            菜单(30, "序列号管理", "Stock.XuLieHaoQueryViewModel, Stock", MenuButtonType.查询, MenuButtonType2.其他业务, 358),
            菜单(31, "进销存统计", "Stock.JinXiaoCunViewModel, Stock", MenuButtonType.查询, MenuButtonType2.其他业务, 303),
            菜单(32, "日销售曲线", "Stock.CharBarDayViewModel, Stock", MenuButtonType.查询, MenuButtonType2.其他业务, 215),
            菜单(33, "月销售曲线", "Stock.CharBarMonthViewModel, Stock", MenuButtonType.查询, MenuButtonType2.其他业务, 215),
            菜单(34, "操作员维护", "Stock.OperatorViewModel, Stock", MenuButtonType.设置, MenuButtonType2.其他业务, 6),
            菜单(35, "操作员权限管理", "Stock.OperatorRightViewModel, Stock", MenuButtonType.设置, MenuButtonType2.其他业务, 9),
            菜单(36, "修改密码", "Stock.ChangePassViewModel, Stock", MenuButtonType.设置, MenuButtonType2.其他业务, 220),
            菜单(37, "系统设置", "Stock.SystemSetupViewModel, Stock", MenuButtonType.设置, MenuButtonType2.其他业务, 5),
            菜单(38, "打印设置", "Stock.PrintSetupViewModel, Stock", MenuButtonType.设置, MenuButtonType2.其他业务, 0),
            菜单(39, "银行设置", "Stock.BankManagerViewModel, Stock", MenuButtonType.设置, MenuButtonType2.财务管理, 275),
            菜单(40, "经营分类", "Stock.JingYingFenLeiViewModel, Stock", MenuButtonType.设置, MenuButtonType2.财务管理, 276),
            菜单(41, "积分兑现设置", "Stock.SetJiFenDuiXianViewModel, Stock", MenuButtonType.设置, MenuButtonType2.销售商务, 182),
            菜单(42, "购买软件", "Stock.GouMaiRuanJianViewModel, Stock", MenuButtonType.设置, MenuButtonType2.其他业务, 0),
            菜单(43, "更多功能", "Stock.CustomerMenuViewModel, Stock", MenuButtonType.其他, MenuButtonType2.其他业务, 0),
            菜单(44, "采购入库", "Stock.PiaoInViewModel, Stock", MenuButtonType.制单, MenuButtonType2.采购单据, 184),
            菜单(45, "采购退货", "Stock.PiaoInTuiHuoViewModel, Stock", MenuButtonType.制单, MenuButtonType2.采购单据, 244),
            菜单(50, "报溢管理", "Stock.ReportLossViewModel, Stock", MenuButtonType.制单, MenuButtonType2.库存管理, 230),
        };

        /// <summary>
        /// Builds a menu entry with MenuButton_菜单或业务 fixed to 菜单. IDs in AllMenuButtonRight must
        /// stay unique (1–45 and 50 for menus, 51–61 for rights), because the home-screen lookup
        /// takes the first match by ID and a duplicate would hide later entries. Several entries
        /// share a ServiceRightID, e.g. 17, 18 and 19 all use 246.
        /// </summary>
        static MenuButtonRight 菜单(int id, string title, string viewModel, MenuButtonType type, MenuButtonType2 type2, int serviceRightID)
        {
            return new MenuButtonRight { MenubuttonRightID = id, Title = title, ViewModel = viewModel, ButtonType = type, ButtonType2 = type2, MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单, ServiceRightID = serviceRightID };
        }

        /// <summary>
        /// Builds a business-right entry from only ID, title and server right ID. ViewModel,
        /// ButtonType and ButtonType2 are left unset here.
        /// </summary>
        static MenuButtonRight 业务(int id, string title, int serviceRightID)
        {
            return new MenuButtonRight { MenubuttonRightID = id, Title = title, MenuButton_菜单或业务 = MenuButton_菜单或业务.业务, ServiceRightID = serviceRightID };
        }

        /// <summary>
        /// 首页按钮（本机保存的顺序；未保存过时为默认按钮）
        /// </summary>
        public IList<MenuButtonRight> Get_ShouYe_MenuButtonRight()
        {
            // Reads the stored ID string, or the default, and splits it on commas, e.g. "8,9,22"
            // becomes "8", "9", "22".
            var ids = Base_GlobalSet._instant.GetValueOrDefault(首页按钮Key, 默认首页按钮).Split(',');
            // Compares each entry's ID as text with each split piece and keeps the stored order. A
            // piece that matches no entry, such as a removed ID or " 9" with a space, yields null
            // and is dropped. So a stored "8,99,1" gives just 销售出库 and 商品资料.
            return ids.Select(id => AllMenuButtonRight.FirstOrDefault(item => item.MenubuttonRightID.ToString() == id)).Where(item => item != null).ToList();
        }

        public void Set_ShouYe_MenubuttonRight(IList<MenuButtonRight> list)
        {
            // Saves only the IDs, in list order, as comma-joined text; e.g. entries 8 and 20 give
            // "8,20", which Get_ShouYe_MenuButtonRight reads back in that order. list must not be
            // null.
            Base_GlobalSet._instant.AddOrUpdateValue(首页按钮Key, string.Join(",", list.Select(item => item.MenubuttonRightID)));
        }
    }
}

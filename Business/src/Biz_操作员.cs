/*
 * Handles operator data and rights. Some methods wrap server calls that load an operator cache,
 * query and save operators and their rights. Others filter lists already fetched.
 * SetOperatorRightsCache stores the operator's rights, and the menu/button rights they unlock, in
 * two static fields shared by all instances; it must run before isHaveRight or the menu methods
 * that read those fields. Each isHaveRight_ method passes a fixed comma-separated string of right
 * IDs to the private isHaveRight, which answers true when the cached rights contain any of them.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_操作员
    {
        /// <summary>
        /// Rights of the current operator, set only by SetOperatorRightsCache; isHaveRight reads
        /// it, and it stays null until that call.
        /// </summary>
        static IList<OperatorRight> OperatorRightsCache = null;
        /// <summary>
        /// Menu/button rights the operator may use, derived from OperatorRightsCache; several menu
        /// methods return null while this is still null.
        /// </summary>
        static IList<MenuButtonRight> menuButtonRights = null;

        public static bool Is网络版 = true;
        public static void SetOperatorRightsCache(IList<OperatorRight> operatorRights, IList<MenuButtonRight> allButtonRights)
        {
            // A null list returns early and leaves both caches as they were, including any rights
            // stored by an earlier call.
            if (operatorRights == null)
                return;

            OperatorRightsCache = operatorRights;

            var all_权限IDs = OperatorRightsCache.Select(item => item.权限ID).ToList();

            // Keeps a button right when its ServiceRightID is one the operator holds, or is 0, so
            // 0 means no right is needed. Example: the operator holds 15 and 304, and button
            // rights have IDs 0, 15 and 320; the entries with 0 and 15 are kept.
            menuButtonRights = allButtonRights.Where(item => all_权限IDs.Contains(item.ServiceRightID) || item.ServiceRightID == 0).ToList();
        }


        #region -- GlobalCache --
        public BizResult<OperatorCache> get_OperatorCache(string str_操作员密码, int int_操作员ID, string str_卡号, string str_硬件标识)
        {
            #region -- check --
            // All four inputs are required; an empty string or an operator ID of 0 returns a
            // message result without a request.
            if (string.IsNullOrEmpty(str_操作员密码))
                return new BizResult<OperatorCache>("操作员密码不能为空");
            if (int_操作员ID == 0)
                return new BizResult<OperatorCache>("操作员ID错误");
            if (string.IsNullOrEmpty(str_卡号))
                return new BizResult<OperatorCache>("卡号为空");
            if (string.IsNullOrEmpty(str_硬件标识))
                return new BizResult<OperatorCache>("硬件标识为空");
            #endregion

            return myNetwork.request_BizResult<OperatorCache>("operator_LoadCache",
                                                                "operatorPwd,operatorId,cardName,biaoshi,",
                                                                new object[] { str_操作员密码, int_操作员ID, str_卡号, str_硬件标识 });
        }
        #endregion

        #region -- 操作员维护 --
        public BizResult<IList<Operator>> Query_操作员(string 搜索关键字, Operator_停用 operator停用)
        {
            // 全部 is sent as an empty string, and any other value as its enum name from ToString.
            return myNetwork.request_BizResult<IList<Operator>>("Query_Operator",
                                                        "searchKeywords,type",
                                                       new object[] { 搜索关键字, operator停用 == Operator_停用.全部 ? "" : operator停用.ToString() });
        }
        public BizResult<bool> Change_OperatorPass(int 操作员ID, string 原密码, string 新密码)
        {
            // No argument is checked locally here; the IDs and both passwords go to the server as
            // given.
            return myNetwork.request_BizResult<bool>("modify_Operator_Password",
                                                       "operatorID,oPassword,newPassword",
                                                      new object[] { 操作员ID, 原密码, 新密码 });
        }
        public BizResult<bool> Save_操作员(SaveOperator saveOperator)
        {
            #region -- check --
            // A null object or an empty 姓名 stops the save; other fields are not checked locally.
            if (saveOperator == null)
                return new BizResult<bool>("传入参数为空");

            if (string.IsNullOrEmpty(saveOperator.姓名))
                return new BizResult<bool>("姓名为空");
            #endregion

            return myNetwork.request_BizResult<bool>("save_Operator",
                                                      "Operator",
                                                     new object[] { saveOperator });
        }
        public BizResult<bool> Set_操作员密码为空(int int_操作员ID)
        {
            #region -- check --
            if (int_操作员ID == 0)
                return new BizResult<bool>("操作员ID错误");
            #endregion

            // Sends only the operator ID; no password value is passed.
            return myNetwork.request_BizResult<bool>("operatorPassword_FenvelioKong",
                                                      "operatorID",
                                                     new object[] { int_操作员ID });
        }

        public BizResult<IList<OperatorRight>> Query_权限(string 软件版本)
        {
            // Fetches the right list for a software version, not for one operator;
            // Query_操作员权限(int) fetches one operator's rights.
            if (string.IsNullOrEmpty(软件版本))
                return new BizResult<IList<OperatorRight>>("软件版本号为空");

            return myNetwork.request_BizResult<IList<OperatorRight>>("Query_RightList",
                                                                  "softVersion",
                                                                 new object[] { 软件版本 });
        }

        public BizResult<IList<OperatorRight>> Query_操作员权限(int 操作员ID)
        {
            #region -- check --
            if (操作员ID == 0)
                return new BizResult<IList<OperatorRight>>("操作员ID错误");
            #endregion

            return myNetwork.request_BizResult<IList<OperatorRight>>("Query_OperatorRight_ByID",
                                                                     "operatorId",
                                                                    new object[] { 操作员ID });
        }

        public BizResult<bool> Save_操作员权限(int 操作员ID, IList<Save_OperatorRight> 权限IDs)
        {
            #region -- check --
            // Only the operator ID is checked; 权限IDs is sent as given.
            if (操作员ID == 0)
                return new BizResult<bool>("操作员ID错误");
            #endregion

            return myNetwork.request_BizResult<bool>("save_OperatorRight",
                                                                     "operatorID,rights",
                                                                    new object[] { 操作员ID, 权限IDs });
        }

        public Operator GetOperator(IList<Operator> operators, int 操作员ID)
        {
            // Returns the first operator whose 操作员ID matches, or null when none does. ToList never
            // yields null, so only the Count test decides.
            var result = operators.Where(item => item.操作员ID == 操作员ID).ToList();
            if (result == null || result.Count == 0)
                return null;

            return result[0];
        }

        public Employee GetEmployee(IList<Employee> employees, int 员工ID)
        {
            // Same first-match-or-null lookup as GetOperator, keyed by 员工ID.
            var result = employees.Where(item => item.员工ID == 员工ID).ToList();
            if (result == null || result.Count == 0)
                return null;

            return result[0];
        }
        #endregion

        /// <summary>
        /// Parses ids as comma-separated integers and returns true if any cached right has a 权限ID
        /// among them. Example: "270,262" gives [270, 262], so an operator holding only 262 gets
        /// true. Null or empty ids gives false. A non-numeric piece makes Convert.ToInt32 throw
        /// FormatException. OperatorRightsCache must already be set by SetOperatorRightsCache.
        /// </summary>
        private bool isHaveRight(string ids)
        {
            if (string.IsNullOrEmpty(ids))
                return false;

            var rightIds = new List<int>();
            foreach (var item in ids.Split(','))
            {
                // Skipping empty pieces lets a string with a trailing comma, such as "15,", parse
                // as just 15.
                if (!string.IsNullOrEmpty(item))
                    rightIds.Add(Convert.ToInt32(item));
            }


            var obj = OperatorRightsCache.Where(item => rightIds.Contains(item.权限ID)).FirstOrDefault();
            if (obj == null)
                return false;

            return true;
        }

        #region -- 菜单 --
        public IList<MenuButtonRight> Get_菜单或业务权限(IList<MenuButtonRight> rights, MenuButton_菜单或业务 menuButton菜单或业务)
        {
            // Filters the rights argument, not the cache, by menu-or-business kind; the cache is
            // only tested for null, and a null return means SetOperatorRightsCache has not yet
            // stored any buttons.
            if (menuButtonRights == null)
                return null;

            return rights.Where(item => item.MenuButton_菜单或业务 == menuButton菜单或业务).ToList();
        }

        /// <summary>
        /// 获取操作员已有的权限
        /// </summary>
        /// <param name="menuButton菜单或业务"></param>
        /// <returns></returns>
        public IList<MenuButtonRight> Get_操作员已有权限(MenuButton_菜单或业务 menuButton菜单或业务)
        {
            // 全部 hands back the cached list object itself, so a caller that modifies it changes
            // the shared cache; other kinds get a new filtered list.
            if (menuButton菜单或业务 == MenuButton_菜单或业务.全部)
                return menuButtonRights;

            return menuButtonRights.Where(item => item.MenuButton_菜单或业务 == menuButton菜单或业务).ToList();
        }
        public MenuButtonRight Get_MenuButtonRight_ByServiceRightID(IList<MenuButtonRight> rights, int ServiceRightID)
        {
            if (menuButtonRights == null)
                return null;

            // ID 0 marks a right that needs no permission, so it never maps to a single entry and
            // gives null.
            if (ServiceRightID == 0)
                return null;

            return rights.Where(item => item.ServiceRightID == ServiceRightID).FirstOrDefault();
        }

        /// <summary>
        /// Overload of Query_操作员权限 that searches a given list locally instead of calling the
        /// server; a null list or no match returns null.
        /// </summary>
        public OperatorRight Query_操作员权限(int ServiceRightID, IList<OperatorRight> operatorRights)
        {
            if (operatorRights == null)
                return null;

            return operatorRights.Where(item => item.权限ID == ServiceRightID).FirstOrDefault();
        }
        /// <summary>
        /// 根据操作员的权限获取菜单或业务权限
        /// </summary>
        /// <param name="rights"></param>
        /// <returns></returns>
        public IList<MenuButtonRight> Get_操作员权限(IList<MenuButtonRight> rights)
        {
            if (menuButtonRights == null)
                return null;

            IList<MenuButtonRight> result = new List<MenuButtonRight>();
            foreach (var item in rights)
            {
                // Keeps each item that needs no right (ServiceRightID 0) or whose ServiceRightID
                // appears in the cached buttons. The 0 test comes first because
                // Get_MenuButtonRight_ByServiceRightID returns null for 0 and would drop those
                // items. Example: items with IDs 0, 6 and 9, against a cache holding 6, yield the
                // items with 0 and 6.
                if (item.ServiceRightID == 0 || Get_MenuButtonRight_ByServiceRightID(menuButtonRights, item.ServiceRightID) != null)
                    result.Add(item);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 业务的权限判断
        /// </summary>
        /// <returns></returns>

        public bool isHaveRight_业务_进价利润查看权()
        {
            // Each isHaveRight_ method checks fixed right IDs through isHaveRight, so it needs
            // SetOperatorRightsCache to have run. The IDs are compared with the 权限ID values in the
            // cached rights.
            return isHaveRight("304");
        }

        public bool isHaveRight_业务_低于进价销售权()
        {
            return isHaveRight("261");
        }

        public bool isHaveRight_业务_财务记录作废权()
        {
            return isHaveRight("292");
        }

        public bool isHaveRight_业务_修改销售价权()
        {
            // A single ID means the operator must hold exactly right 15.
            return isHaveRight("15");
        }

        public bool isHaveRight_业务_低于普通限价销售权()
        {
            return isHaveRight("319");
        }

        public bool isHaveRight_业务_表格工具使用权()
        {
            return isHaveRight("320");
        }

        public bool isHaveRight_业务_赠品销售权()
        {
            return isHaveRight("298");
        }


        public bool isHaveRight_业务_日期修改权()
        {
            return isHaveRight("235");
        }
        public bool isHaveRight_业务_全仓库查询权()
        {
            return isHaveRight("321");
        }
        public bool isHaveRight_业务_单据审核权()
        {
            return isHaveRight("333");
        }
        public bool isHaveRight_业务_单据反审核权()
        {
            return isHaveRight("325");
        }

        /// <summary>
        /// 菜单权限判断
        /// </summary>
        public bool isHaveRight_菜单_顾客()
        {
            // Several IDs form an OR: holding either 270 or 262 grants this menu.
            return isHaveRight("270,262");
        }

        /// <summary>
        /// 功能权限判断
        /// </summary>
        public bool isHaveRight_菜单_顾客资料录入()
        {
            return isHaveRight("367");
        }


        public bool isHaveRight_菜单_操作员维护()
        {
            return isHaveRight("6");
        }

        public bool isHaveRight_菜单_采购订单()
        {
            return isHaveRight("322");
        }

        public bool isHaveRight_菜单_调库管理()
        {
            return isHaveRight("187");
        }

        public bool isHaveRight_菜单_应收管理()
        {
            return isHaveRight("296");
        }

        public bool isHaveRight_菜单_采购入库()
        {
            return isHaveRight("184");
        }

        public bool isHaveRight_菜单_供应商()
        {
            // Either 269 or 259 is enough.
            return isHaveRight("269,259");
        }

        public bool isHaveRight_菜单_默认进价管理()
        {
            return isHaveRight("357");
        }

        public bool isHaveRight_菜单_销售订单()
        {
            return isHaveRight("323");
        }

        public bool isHaveRight_菜单_供应商资料录入()
        {
            return isHaveRight("368");
        }

        public bool isHaveRight_菜单_导入顾客资料()
        {
            return isHaveRight("370");
        }
        public bool isHaveRight_菜单_导入商品资料()
        {
            return isHaveRight("372");
        }
        public bool isHaveRight_菜单_销售出库()
        {
            return isHaveRight("242");
        }
        public bool isHaveRight_菜单_旧销售出库()
        {
            return isHaveRight("377");
        }
        public bool isHaveRight_菜单_角色维护()
        {
            return isHaveRight("7");
        }

        public bool isHaveRight_菜单_库存盘点()
        {
            return isHaveRight("189");
        }

        public bool isHaveRight_菜单_员工资料()
        {
            // Either 278 or 365 grants access.
            return isHaveRight("278,365");
        }

        public bool isHaveRight_菜单_应付管理()
        {
            return isHaveRight("314");
        }
        public bool isHaveRight_菜单_导入供应商资料()
        {
            return isHaveRight("371");
        }
        public bool isHaveRight_菜单_销售退货()
        {
            return isHaveRight("185");
        }

        public bool isHaveRight_菜单_仓库资料()
        {
            // Any one of the three IDs grants access.
            return isHaveRight("273,224,364");
        }

        public bool isHaveRight_菜单_报溢管理()
        {
            return isHaveRight("230");
        }

        public bool isHaveRight_菜单_预收管理()
        {
            return isHaveRight("313");
        }

        public bool isHaveRight_菜单_操作员权限管理()
        {
            return isHaveRight("9");
        }
        public bool isHaveRight_菜单_预付管理()
        {
            return isHaveRight("295");
        }
        public bool isHaveRight_菜单_库存查询()
        {
            // Any one of 284, 186 or 283 is enough; the order within the string does not matter.
            return isHaveRight("284,186,283");
        }
        public bool isHaveRight_菜单_角色权限管理()
        {
            return isHaveRight("10");
        }
        public bool isHaveRight_菜单_报损管理()
        {
            return isHaveRight("249");
        }
        public bool isHaveRight_菜单_商品资料()
        {
            return isHaveRight("267");
        }
        public bool isHaveRight_菜单_录入商品资料()
        {
            return isHaveRight("369");
        }
        public bool isHaveRight_菜单_成本价调整()
        {
            return isHaveRight("328");
        }
        public bool isHaveRight_菜单_库存初始化()
        {
            // Either 374 or 373 grants it.
            return isHaveRight("374,373");
        }
        public bool isHaveRight_菜单_拆分合并()
        {
            return isHaveRight("290");
        }
        public bool isHaveRight_菜单_加工管理()
        {
            return isHaveRight("289");
        }
        public bool isHaveRight_菜单_基本资料()
        {
            return isHaveRight("11");
        }
        public bool isHaveRight_菜单_资料导入()
        {
            return isHaveRight("360");
        }
        public bool isHaveRight_菜单_清空数据()
        {
            return isHaveRight("218");
        }
        public bool isHaveRight_菜单_顾客类型()
        {
            return isHaveRight("271");
        }
        public bool isHaveRight_菜单_销售出库查询()
        {
            return isHaveRight("254");
        }
        public bool isHaveRight_菜单_资金管理()
        {
            return isHaveRight("246");
        }
        public bool isHaveRight_菜单_销售订单查询()
        {
            return isHaveRight("332");
        }
        public bool isHaveRight_菜单_采购退货查询()
        {
            return isHaveRight("253");
        }
        public bool isHaveRight_菜单_销售退货查询()
        {
            return isHaveRight("255");
        }
        public bool isHaveRight_菜单_业务员报表()
        {
            return isHaveRight("209");
        }
        public bool isHaveRight_菜单_历史价查询()
        {
            return isHaveRight("196");
        }
        public bool isHaveRight_菜单_交接班()
        {
            return isHaveRight("243");
        }
        public bool isHaveRight_菜单_积分兑现查询()
        {
            return isHaveRight("285");
        }
        public bool isHaveRight_菜单_积分兑现设置()
        {
            // Holding either 182 or 272 grants this menu.
            return isHaveRight("182,272");
        }
        public bool isHaveRight_菜单_业务员提成设置()
        {
            return isHaveRight("330");
        }
        public bool isHaveRight_菜单_积分兑现()
        {
            return isHaveRight("258");
        }

        public bool isHaveRight_菜单_采购统计()
        {
            return isHaveRight("240");
        }
        public bool isHaveRight_菜单_报损报溢查询()
        {
            return isHaveRight("256");
        }
        public bool isHaveRight_菜单_销售统计()
        {
            return isHaveRight("241");
        }
        public bool isHaveRight_菜单_预警提醒()
        {
            return isHaveRight("329");
        }
        public bool isHaveRight_菜单_采购退货()
        {
            return isHaveRight("244");
        }
        public bool isHaveRight_菜单_操作员收付款统计()
        {
            return isHaveRight("376");
        }
        public bool isHaveRight_菜单_调库查询()
        {
            return isHaveRight("229");
        }
        public bool isHaveRight_菜单_进销存统计()
        {
            return isHaveRight("303");
        }
        public bool isHaveRight_菜单_交接班查询()
        {
            return isHaveRight("297");
        }

        public bool isHaveRight_菜单_收款记录查询()
        {
            return isHaveRight("309");
        }

        public bool isHaveRight_菜单_商品明细账()
        {
            return isHaveRight("312");
        }

        public bool isHaveRight_菜单_付款记录查询()
        {
            return isHaveRight("310");
        }
        public bool isHaveRight_菜单_统计分析()
        {
            return isHaveRight("206");
        }

        public bool isHaveRight_菜单_资金记录查询()
        {
            return isHaveRight("205");
        }

        public bool isHaveRight_菜单_智能采购计划()
        {
            return isHaveRight("317");
        }

        public bool isHaveRight_菜单_采购曲线图()
        {
            return isHaveRight("214");
        }

        public bool isHaveRight_菜单_销售曲线图()
        {
            return isHaveRight("215");
        }
        public bool isHaveRight_菜单_变动库存查询()
        {
            return isHaveRight("211");
        }
        public bool isHaveRight_菜单_序列号管理()
        {
            return isHaveRight("358");
        }
        public bool isHaveRight_菜单_数据库管理()
        {
            return isHaveRight("306");
        }
        public bool isHaveRight_菜单_数据库备份还原()
        {
            return isHaveRight("305");
        }

        public bool isHaveRight_菜单_数据库升级()
        {
            return isHaveRight("300");
        }

        public bool isHaveRight_菜单_经营分类()
        {
            return isHaveRight("276");
        }
        public bool isHaveRight_菜单_银行设置()
        {
            return isHaveRight("275");
        }
        public bool isHaveRight_菜单_商品分类()
        {
            // Either 366 or 268 is enough.
            return isHaveRight("366,268");
        }
        public bool isHaveRight_菜单_资金图表()
        {
            return isHaveRight("299");
        }
        public bool isHaveRight_菜单_修改密码()
        {
            return isHaveRight("220");
        }
        public bool isHaveRight_菜单_屏幕锁定()
        {
            return isHaveRight("288");
        }
        public bool isHaveRight_菜单_系统设置()
        {
            return isHaveRight("5");
        }
        public bool isHaveRight_菜单_设计报表()
        {
            return isHaveRight("286");
        }
        public bool isHaveRight_菜单_重复打印()
        {
            return isHaveRight("293");
        }
        public bool isHaveRight_菜单_POS销售()
        {
            return isHaveRight("263");
        }
        public bool isHaveRight_菜单_刷新资料数量()
        {
            return isHaveRight("279");
        }
        public bool isHaveRight_菜单_短信群发()
        {
            return isHaveRight("318");
        }
        public bool isHaveRight_菜单_采购入库查询()
        {
            return isHaveRight("252");
        }
        public bool isHaveRight_菜单_采购订单查询()
        {
            return isHaveRight("331");
        }
        public bool isHaveRight_菜单_售价管理()
        {
            return isHaveRight("334");
        }

        public bool isHaveRight_菜单_积分调整()
        {
            return isHaveRight("361");
        }
    }
}

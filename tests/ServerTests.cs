using System;
using System.IO;
using System.Linq;
using Business;
using Frame;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Biz calls through myNetwork into the server stand-in.</summary>
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own newly started
        /// server.
        /// </summary>
        readonly StandInServer server = StandInServer.Start(0, Path.Combine(AppContext.BaseDirectory, "data.json"));

        public ServerTests()
        {
            // This must come before any Biz_所有业务 call, because those calls go to the address set
            // here; "TEST-CARD" and "hw" reappear in later calls.
            Biz_所有业务.sys_登录验证.init_安卓服务器(server.Url, "TEST-CARD", "hw", "token", "帐套1");
        }

        public void Dispose() { server.Dispose(); }

        [Fact]
        public void A_saved_customer_is_listed_found_by_id_and_deleted()
        {
            var customers = Biz_所有业务.doc_顾客;
            Assert.Equal("", customers.Save_顾客(new Customer_Save { 顾客名称 = "测试顾客", 顾客类型ID = 1 }).ErrorMessage);
            // Single fails unless exactly one customer matches "测试".
            var found = customers.Query_顾客查询("测试", 1, 20, false, "").Result_Data.Single();
            Assert.Equal("测试顾客", customers.Query_顾客(found.顾客ID).Result_Data.customer.顾客名称);

            Assert.Equal("", customers.Delete_顾客(found.顾客ID).ErrorMessage);
            // After deletion, the same query must come back empty.
            Assert.Empty(customers.Query_顾客查询("测试", 1, 20, false, "").Result_Data);
        }

        [Fact]
        public void A_total_sums_what_the_query_lists()
        {
            var stock = Biz_所有业务.nowLib_查询;
            var rows = stock.Query_库存汇总(0, "", "", 0, 1, 100, "").Result_Data;
            var total = stock.Query_库存汇总_合计(0, "", "", 0, "").Result_Data;
            Assert.NotEmpty(rows);
            // The total is compared with the sum over the rows that this one query returned.
            Assert.Equal(rows.Sum(r => r.数量), total.总数量);
        }

        [Fact]
        public void A_busy_lock_refuses_a_second_holder_until_cleared()
        {
            var busy = Biz_所有业务.sys_忙状态;
            // An empty ErrorMessage means the lock was granted to holder 1.
            Assert.Equal("", busy.Set_顾客忙状态(BusyStateCustomerSupplierType.顾客, 1, 1).ErrorMessage);
            Assert.NotEqual("", busy.Set_顾客忙状态(BusyStateCustomerSupplierType.顾客, 2, 1).ErrorMessage);
            // Clearing everything held under 1 frees the record, so holder 2 then gets it.
            busy.clear_all_by_BenJiHao(1);
            Assert.Equal("", busy.Set_顾客忙状态(BusyStateCustomerSupplierType.顾客, 2, 1).ErrorMessage);
        }

        [Fact]
        public void The_card_service_refuses()
        {
            var answer = Biz_所有业务.sys_登录验证.get_帐套缓存("TEST-CARD", "pw", "", "3.81", "hw");
            Assert.Equal(Store.CardRefusal, answer.ErrorMessage);
            Assert.Null(answer.Result_Data);
        }

        [Fact]
        public void Operator_cache_tells_a_right_password_from_a_wrong_one()
        {
            var operators = Biz_所有业务.sys_操作员;
            // Passwords travel as the MD5 of the plain text, and "123" is accepted for operator 2.
            Assert.True(operators.get_OperatorCache(ToolHepler.MD5_Encrypt("123"), 2, "TEST-CARD", "hw").Result_Data.isPWDRight);
            var wrong = operators.get_OperatorCache(ToolHepler.MD5_Encrypt("x"), 2, "TEST-CARD", "hw");
            // A wrong password is not a call error; it shows only through isPWDRight.
            Assert.Equal("", wrong.ErrorMessage);
            Assert.False(wrong.Result_Data.isPWDRight);
        }
    }
}

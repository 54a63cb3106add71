/*
 * Checks two Biz call paths that end without a server answer: argument rules that return an
 * ErrorMessage at once, and requests with no server address set or a refused connection, which
 * come back as an error message with null data.
 */
using System;
using Business;
using Frame;
using Xunit;

namespace Tests
{
    /// <summary>Rules the Biz calls check before any request, and how a failed request comes back.</summary>
    public class BusinessTests
    {
        [Fact]
        public void Arguments_are_checked_before_any_request()
        {
            // Clears the request setup so no server address is left over from earlier tests, and
            // any call that got past its own checks would fail.
            myNetwork.set_RequestInit(null);
            Assert.Equal("顾客ID错误", Biz_所有业务.libOut_查询.Query_欠款单(0).ErrorMessage);
            Assert.Equal("卡号为空", Biz_所有业务.sys_登录验证.get_帐套缓存("", "pw", "", "3.81", "hw").ErrorMessage);
            Assert.Equal("销售订单ID错误", Biz_所有业务.libOut_订单.Delete_票(0).ErrorMessage);
            Assert.Equal("盘点明细为空", Biz_所有业务.nowLib_盘点.Save_盘点单(1, 1, "管理员", new System.Collections.Generic.List<PanDianSave>()).ErrorMessage);
            Assert.Equal("名称为空", Biz_所有业务.finance_资金管理.Save_资产(new SaveFinance_ZiChan()).ErrorMessage);
        }

        [Fact]
        public void Without_a_server_address_or_a_connection_the_answer_is_an_error_message()
        {
            myNetwork.set_RequestInit(null);
            Assert.Equal("未设置服务器地址", Biz_所有业务.doc_仓库.Query_仓库(Lib_State.显示全部, "").ErrorMessage);

            // Takes a free loopback port and releases it at once, so nothing listens there and the
            // request is refused.
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            int port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Biz_所有业务.sys_登录验证.init_安卓服务器("http://127.0.0.1:" + port, "c", "h", "t", "z");
            var result = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.显示全部, "");
            Assert.StartsWith("网络连接失败", result.ErrorMessage);
            Assert.Null(result.Result_Data);
        }
    }
}

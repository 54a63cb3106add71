// Part of the server stand-in (Store): the books it keeps from what was stored — stock moved by approvals, the cost and
// profit of sales, and the statistics and charts computed from the tickets.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class Store
    {
        /// <summary>Before a ticket's state flips: approving moves the stock of its lines (in-tickets add their signed quantities,
        /// sales subtract theirs), un-approving moves it back; approving a stocktake sets the counted quantities of the warehouse (libID).</summary>
        void Book(Noun n, JObject rec, JObject p, bool yes)
        {
            if (n.Coll == "PanDian")
            {
                if (yes)
                    foreach (var o in ((JArray)CountLines(p)).OfType<JObject>().Where(o => o["差异数量"] != null)) Move(o, rec, Num(o["差异数量"]));
                return;
            }
            if (((string)rec[n.Type] == n.Approved) == yes) return;
            int sign = n.Coll == "PiaoIn" ? 1 : n.Coll == "PiaoOut" ? -1 : 0;
            if (sign != 0)
                foreach (var l in C(n.Lines).Where(l => Same(l[n.Id], rec[n.Id])).ToList()) Move(l, rec, (yes ? sign : -sign) * Num(l["数量"]));
        }

        /// <summary>Moves the stock (NowLib) of a line's goods in its warehouse: the record of each serial number the line names (one each,
        /// gone at 0), else the goods' record (of the line's batch); a record is added where there is none.</summary>
        void Move(JObject l, JObject rec, decimal qty)
        {
            var stock = C("NowLib");
            var lib = Num(l["仓库ID"]) != 0 ? l["仓库ID"] : rec["仓库ID"];
            var goods = Get(C("Goods"), "商品ID", l["商品ID"]);
            var serials = ((string)l["序列号"] ?? "").Split(',').Where(s => s != "").ToList();
            foreach (var s in serials.Count > 0 ? serials : new List<string> { "" })
            {
                var r = stock.FirstOrDefault(x => Same(x["商品ID"], l["商品ID"]) && Same(x["仓库ID"], lib) && ((string)x["序列号"] ?? "") == s
                    && (s != "" || string.IsNullOrEmpty((string)l["批号"]) || (string)x["批号"] == (string)l["批号"]));
                if (r == null)
                    stock.Add(r = new JObject
                    {
                        ["库存ID"] = NextId(stock, "库存ID"), ["商品ID"] = l["商品ID"].DeepClone(), ["仓库ID"] = lib.DeepClone(), ["供应商ID"] = Num(l["供应商ID"] ?? l["帐供应商ID"]),
                        ["批号"] = (string)l["批号"] ?? "", ["序列号"] = s, ["有效期"] = l["有效期"]?.DeepClone(), ["进价"] = Num(l["进价"]), ["数量"] = 0m,
                    });
                r["数量"] = Num(r["数量"]) + (s == "" ? qty : Math.Sign(qty));
                r["金额"] = Num(r["数量"]) * Num(r["进价"]);
                r["零售金额"] = Num(r["数量"]) * Num(goods?["零售价"]);
                if (s != "" && Num(r["数量"]) <= 0) stock.Remove(r);
            }
            if (goods == null) return;
            goods["数量"] = stock.Where(x => Same(x["商品ID"], l["商品ID"])).Sum(x => Num(x["数量"]));
            goods["总数量"] = goods["数量"].DeepClone();
        }

        /// <summary>A sales line stored without a cost gets 成本金额 = 数量 × 进价 (the line's, else its stock's, else the goods' 默认进价)
        /// and 利润 = 销售金额 − 成本金额; the ticket's 成本金额 and 利润 are their sums.</summary>
        void Costs(Noun n, JObject rec)
        {
            if (n.Lines != "ZhangOut") return;
            var lines = C(n.Lines).Where(l => Same(l[n.Id], rec[n.Id])).ToList();
            foreach (var l in lines.Where(l => Num(l["成本金额"]) == 0))
            {
                var price = Num(l["进价"]);
                if (price == 0)
                    price = Num(C("NowLib").FirstOrDefault(r => Same(r["商品ID"], l["商品ID"]) && Same(r["仓库ID"], l["仓库ID"]))?["进价"]
                        ?? Get(C("Goods"), "商品ID", l["商品ID"])?["默认进价"]);
                l["进价"] = price;
                l["成本金额"] = Num(l["数量"]) * price;
                l["利润"] = Num(l["销售金额"]) - Num(l["成本金额"]);
            }
            rec["成本金额"] = lines.Sum(l => Num(l["成本金额"]));
            rec["利润"] = lines.Sum(l => Num(l["利润"]));
        }

        /// <summary>An approved ticket: neither a draft (草稿) nor a new loss or overflow ticket (新建).</summary>
        static bool Done(JObject r) => (string)r["票状态"] != "草稿" && (string)r["票状态"] != "新建";

        /// <summary>Approved tickets of a period (startTime..endTime, days) and warehouse (libID, 0 = all) in one row: sales, sales
        /// returns, their cost and profit; purchases and purchase returns, loss and overflow (the amounts of their lines).</summary>
        JToken JinXiaoCun(JObject p)
        {
            DateTime from = Date(p["startTime"]).Date, to = Date(p["endTime"]).Date;
            bool In(JObject r) => Done(r) && Date(r["日期"]).Date >= from && Date(r["日期"]).Date <= to && (I(p, "libID") == 0 || Same(r["仓库ID"], p["libID"]));
            var sold = C("PiaoOut").Where(In).ToList();
            var moved = C("ZhangIn").Where(In).ToList();
            decimal Amount(params string[] kinds) => moved.Where(l => kinds.Contains((string)l["入库方式"])).Sum(l => Num(l["金额"]));
            return new JArray(new JObject
            {
                ["销售金额"] = sold.Where(r => (string)r["销售方式"] != "销售退货").Sum(r => Num(r["销售金额"])),
                ["销售退货"] = sold.Where(r => (string)r["销售方式"] == "销售退货").Sum(r => Num(r["销售金额"])),
                ["成本金额"] = sold.Sum(r => Num(r["成本金额"])), ["利润"] = sold.Sum(r => Num(r["利润"])),
                ["采购金额"] = Amount("采购入库"), ["采购退货"] = Amount("采购退货"), ["报损报溢"] = Amount("报损", "报溢"),
            });
        }

        /// <summary>The sales chart of approved sales tickets: by day for the month of riQi (日期), or by month for the year nian (年月);
        /// 销售额, 利润 and 客单 (tickets) of each, in the warehouse libID (0 = all).</summary>
        JToken SaleChart(string name, JObject p)
        {
            bool byDay = name == "query_DaySaleReport";
            var day = Date(p["riQi"]);
            var from = byDay ? new DateTime(day.Year, day.Month, 1) : new DateTime(I(p, "nian"), 1, 1);
            var to = byDay ? from.AddMonths(1) : from.AddYears(1);
            return new JArray(C("PiaoOut").Where(r => Done(r) && Date(r["日期"]) >= from && Date(r["日期"]) < to && (I(p, "libID") == 0 || Same(r["仓库ID"], p["libID"])))
                .GroupBy(r => Date(r["日期"]).ToString(byDay ? "yyyy-MM-dd" : "yyyy-MM")).OrderBy(g => g.Key).Select(g => new JObject
                {
                    [byDay ? "日期" : "年月"] = g.Key, ["销售额"] = g.Sum(r => Num(r["销售金额"])), ["利润"] = g.Sum(r => Num(r["利润"])), ["客单"] = g.Count(),
                }));
        }
    }
}

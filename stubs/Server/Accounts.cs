// Part of the server stand-in (Store): the books of money. Payments lower what their tickets owe, postings move the
// accounts' balances (FinanceZiChan), and what is owed and the assets are computed from the stored records.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class Store
    {
        // Payment endpoint>ticket collection>ticket ID>party ID>party collection>party's prepaid field>ticket's paid field>sign of the money into the accounts
        // (no ticket collection: a prepayment, which the party's prepaid field takes).
        const string Payments = "shenHe_PiaoOut>PiaoOut>销售票ID>顾客ID>Customer>预收款>收款额>1,shenHe_YingShou>PiaoOut>销售票ID>顾客ID>Customer>预收款>收款额>1,shenHe_YingFu>PiaoIn>入库票ID>供应商ID>Supplier>预付款>付款额>-1," +
            "shenHe_YuShou>>>顾客ID>Customer>预收款>>1";
        // Party collection>ticket collection>party ID>what the party still owes>filter parameter>state of an approved ticket
        const string Owed = "Customer>PiaoOut>顾客ID>应收额>yingYuShouType>已收款,Supplier>PiaoIn>供应商ID>应付额>yingYufuType>已审核";

        static string[] Row(string table, string key) => table.Split(',').Select(x => x.Split('>')).FirstOrDefault(x => x[0] == key);

        /// <summary>Stores a receipt (also a sales ticket's, taken at its approval), supplier payment or prepayment; each of its tickets (票明细) owes less, the record carries their
        /// party, and its lines move their accounts, or the party's prepayment when they use it (使用预付款).</summary>
        JToken Pay(string name, JObject p)
        {
            var m = Row(Payments, name);
            Generic(name, name, p);
            var pay = C("ShouFuKuan").Last();
            foreach (var t in (pay["票明细"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var piao = Get(C(m[1]), m[2], t["票ID"]);
                piao["欠款额"] = Num(piao["欠款额"]) - Num(t["付款额"]) - Num(t["优惠额"]);
                piao[m[6]] = Num(piao[m[6]]) + Num(t["付款额"]);
                piao["优惠额"] = Num(piao["优惠额"]) + Num(t["优惠额"]);
                pay[m[3]] = piao[m[3]].DeepClone();
            }
            var party = Get(C(m[4]), m[3], pay[m[3]]);
            foreach (var l in (pay["收款明细"] as JArray ?? new JArray()).OfType<JObject>())
                if ((bool?)l["使用预付款"] == true) party[m[5]] = Num(party[m[5]]) - Num(l["金额"]);
                else Credit(l["资产分类ID"], int.Parse(m[7]) * Num(l["金额"]));
            if (m[1] == "") party[m[5]] = Num(party[m[5]]) + Num(pay["总金额"]);
            return true;
        }

        /// <summary>Stores an income, expense or transfer in the journal and posts it.</summary>
        JToken Post(string name, JObject p)
        {
            Generic(name, name, p);
            Enter(C("ZiJinLiuShui").Last(), 1);
            return true;
        }

        /// <summary>Voids a journal entry, reversing what it moved.</summary>
        JToken Void(JObject entry)
        {
            if ((string)entry["已作废"] != "是") Enter(entry, -1);
            entry["已作废"] = "是";
            return true;
        }

        /// <summary>Moves the accounts by a journal entry (sign -1 reverses it): a transfer from one account to another, an income
        /// into its account, an expense out of it.</summary>
        void Enter(JObject entry, int sign)
        {
            decimal v = sign * Num(entry["金额"]);
            if (entry["从资产分类ID"] != null)
            {
                Credit(entry["从资产分类ID"], -v);
                Credit(entry["到资产分类ID"], v);
            }
            else Credit(entry["资产分类ID"], (string)entry["收入或支出"] == "支出" ? -v : v);
        }

        void Credit(JToken account, decimal amount)
        {
            var a = Get(C("FinanceZiChan"), "资产分类ID", account);
            if (a != null) a["金额"] = Num(a["金额"]) + amount;
        }

        /// <summary>What approved tickets still owe: of one party, or of all when party is null.</summary>
        decimal Owes(string[] o, JToken party) =>
            C(o[1]).Where(t => (string)t["票状态"] == o[5] && (party == null || Same(t[o[2]], party))).Sum(t => Num(t["欠款额"]));

        /// <summary>Customers and suppliers listed with what they still owe (only those who owe when the client asks for 显示有应收/应付);
        /// journal entries without the voided ones unless the client asks for those too (isZuoFei).</summary>
        IEnumerable<JObject> Narrow(Noun n, JObject p, IEnumerable<JObject> list)
        {
            if (n.Coll == "ZiJinLiuShui" && S(p, "isZuoFei") == "False") return list.Where(r => (string)r["已作废"] != "是");
            var o = Row(Owed, n.Coll);
            if (o == null) return list;
            list = list.Select(r => Merge((JObject)r.DeepClone(), new JObject { [o[3]] = Owes(o, r[o[2]]) })).ToList();
            return S(p, o[4]).StartsWith("显示有应") ? list.Where(r => Num(r[o[3]]) > 0) : list;
        }

        /// <summary>资金明细: stock at its purchase price, what customers and suppliers owe and hold as prepayments, and the total
        /// with the accounts of 资金概述.</summary>
        JToken Assets(JObject p)
        {
            var o = new JObject
            {
                ["库存商品"] = C("NowLib").Sum(r => Num(r["数量"]) * Num(r["进价"])), ["总应收款"] = Owes(Row(Owed, "Customer"), null),
                ["总应付款"] = Owes(Row(Owed, "Supplier"), null), ["总预收款"] = C("Customer").Sum(r => Num(r["预收款"])),
                ["总预付款"] = C("Supplier").Sum(r => Num(r["预付款"])),
            };
            o["总资产"] = ((JObject)Dispatch("query_ZiJinGaiShu", p)).Properties().Sum(x => Num(x.Value)) + Num(o["库存商品"])
                + Num(o["总应收款"]) + Num(o["总预付款"]) - Num(o["总应付款"]) - Num(o["总预收款"]);
            return o;
        }
    }
}

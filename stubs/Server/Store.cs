// Stands in for the shop's server program: its records, kept in memory, and the answer to each endpoint.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class Store
    {
        public const string CardRefusal = "卡号验证失败：授权服务器不可用";

        sealed class Fail : Exception { public Fail(string message) : base(message) { } }

        sealed class Noun { public string Coll, Id, Type, Lines, LineId, Wrap, Approved, Draft; }

        // noun | collection | ID field ("" = a single record, "-" = none) | field the type filter reads
        //      | line collection | line ID | what _ByID answers (record, lines, then the records it names: Named) | state after approval | state of a new ticket (草稿) or type of a new record
        static readonly Dictionary<string, Noun> Nouns = new[]
        {
            "customer|Customer|顾客ID||||customer,,CustomerTree", "customertype|CustomerType|顾客类型ID", "customertree|CustomerTree|分类编号",
            "employee|Employee|员工ID|职务", "goods|Goods|商品ID|已停用|||goods", "goodstype|GoodsType|分类ID",
            "lib|Lib|仓库ID|已停用", "small_items|SmallItems|MainID|类别", "operator|Operator|操作员ID|是否停用",
            "rightlist|Right|权限ID", "supplier|Supplier|供应商ID||||supplier", "syssetting|SysSetting|",
            "piaoout|PiaoOut|销售票ID|票状态|ZhangOut|销售帐ID|piao,zhang,customer|已收款",
            "zhang|ZhangOut|销售帐ID|票状态", "zhangout|ZhangOut|销售帐ID|票状态",
            "piaooutorder|PiaoOutOrder|订单票ID|状态|ZhangOutOrder|订单帐ID|piaoOutOrder,zhangOutOrder,customer|已审核",
            "zhangoutorder|ZhangOutOrder|订单帐ID|状态",
            "piaoin|PiaoIn|入库票ID|票状态|ZhangIn|入库帐ID|piao,zhang,supplier|已审核",
            "lossoverflow|PiaoIn|入库票ID|票状态|ZhangIn|入库帐ID|piao,zhang|收货完毕|新建", "zhangin|ZhangIn|入库帐ID|票状态",
            "pandian|PanDian|盘点ID|状态|PanDianDetail|盘点明细ID||已审核", "pandiandetail|PanDianDetail|盘点明细ID",
            "nowlib|NowLib|库存ID", "nowlibyujing|Goods|商品ID", "setjifen|SetJiFen|设置ID", "jifenbianhua|JiFenBianHua|兑现记录ID",
            "financezichan|FinanceZiChan|资产分类ID|资产类别|||||银行", "shoukuanfangshi|FinanceZiChan|资产分类ID", "fukuanfangshi|FinanceZiChan|资产分类ID",
            "jingyingfenlei|JingYingFenLei|经营分类ID|收入或支出", "zijinliushui|ZiJinLiuShui|费用记录ID", "jishourufenveliochu|ZiJinLiuShui|费用记录ID", "jiliuzhuan|ZiJinLiuShui|费用记录ID",
            "yingshou|ShouFuKuan|收付款ID", "yingfu|ShouFuKuan|收付款ID", "yushou|ShouFuKuan|收付款ID", "shoukuanjilu|ShouFuKuan|收付款ID",
        }.Select(s => s.Split('|')).ToDictionary(a => a[0], a => new Noun
        { Coll = a[1], Id = a[2], Type = At(a, 3), Lines = At(a, 4), LineId = At(a, 5), Wrap = At(a, 6), Approved = At(a, 7), Draft = At(a, 8) });

        // Endpoints whose names don't follow verb_Noun, with the name they are served as.
        static readonly Dictionary<string, string> Odd = new Dictionary<string, string>
        {
            ["lib_query_for_PanDian"] = "query_Lib", ["ChooseGoods_By_Serial"] = "choose_NowLib",
            ["save_PanDianDetail"] = "save_PanDian",
        };

        // Parameter name → the record field it filters (or fills, when a save posts no object).
        static readonly Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["customerID"] = "顾客ID", ["libID"] = "仓库ID", ["goodsID"] = "商品ID", ["shangPinID"] = "商品ID", ["supplierID"] = "供应商ID",
            ["customerTypeID"] = "顾客类型ID", ["leiXingID"] = "顾客类型ID", ["piaoOutID"] = "销售票ID", ["piaoOutOrderID"] = "订单票ID",
            ["piaoInID"] = "入库票ID", ["panDianID"] = "盘点ID", ["yuanGongID"] = "员工ID", ["operatorID"] = "操作员ID", ["smallID"] = "MainID",
            ["setID"] = "设置ID", ["goodsTypeID"] = "分类ID", ["ziChanFenLeiID"] = "资产分类ID", ["jingYingFenLeiID"] = "经营分类ID",
            ["feiYongID"] = "费用记录ID", ["xiaoShouFangShi"] = "销售方式", ["ruKuFangShi"] = "入库方式", ["quYu"] = "所属区域",
            ["pinPai"] = "品牌", ["Serial"] = "序列号", ["fenLeiBianHao"] = "分类编号",
            ["isQuFenGongYingShang"] = "是否区分供应商", ["isQuFenPiHao"] = "是否区分批号",
        };

        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "searchKeywords", "libName", "mingCheng", "name", "goods", "guKeMingCheng", "gongYingShangMingCheng", "pinMing", "pinYinMa" };
        static readonly HashSet<string> Verbs = new HashSet<string> { "query", "get", "choose", "save", "set", "delete", "clear", "shenhe", "fanshenhe", "copy" };
        static readonly HashSet<string> CardService = new HashSet<string>
        { "", "get_init_cache_by_cardName", "Check_CardPass", "get_identifying_code", "user_registration", "user_DeletePhoneRegister" };
        static readonly HashSet<string> SaveAnswersId = new HashSet<string> { "save_PiaoOut", "save_PiaoOutOrder", "save_PiaoIn", "save_LossOverflow", "save_PanDian" };
        static readonly string[] Running = { "未停用", "启用", "启用中", "非停用商品", "Enum_正常使用", "正常" }, Stopped = { "已停用", "停用", "停止使用", "停用商品" };

        // Totals (_HeJi) name some sums differently from the listed field: total=field.
        const string Totals = "销售总金额=销售金额,收款总额=收款额,总欠款额=欠款额,优惠总金额=优惠额,成本总金额=成本金额,总品种数=品种数,订单总金额=订单金额," +
            "总数量=数量,入库总金额=入库金额,付款总额=付款额,总金额=金额,零售总金额=零售金额,进价总金额=金额,总利润=利润,库存数量=数量,不含作废的总金额=金额,总条数=记录数";
        // What a stored ticket or line takes from the records it names: ID field>collection>field[=source field],...
        const string Joins = "商品ID>Goods>品名,规格,单位,品牌,条码,拼音码,分类编号,商家编码,副单位,商品备注,零售价,启用序列号;" +
            "顾客ID>Customer>顾客名称,顾客地址,联系电话,顾客备注,顾客所属区域=所属区域;供应商ID>Supplier>供应商名称=名称,名称;仓库ID>Lib>仓库名称,仓库=仓库名称;" +
            "经营分类ID>JingYingFenLei>经营分类=名称,收入或支出;资产分类ID>FinanceZiChan>资产分类=名称";
        // A record a _ByID answer names: name=collection>ID field.
        const string Named = "customer=Customer>顾客ID,supplier=Supplier>供应商ID,CustomerTree=CustomerTree>分类编号";
        const string Cleared = "银行设置=FinanceZiChan,顾客类型=CustomerType,积分设置=SetJiFen,经营分类=JingYingFenLei,基本资料=SmallItems,供应商=Supplier," +
            "顾客=Customer,员工=Employee,商品分类=GoodsType,仓库=Lib,商品=Goods,商品图片=GoodsPic";
        // State words the client sends for a stored state (word=state).
        const string States = "销售=已收款,待发货=已审核";
        // A stored line's amount when it posts none (line collection>amount=quantity*price); its ticket's amount, when 0, is their sum.
        const string Amounts = "ZhangOutOrder>订单金额=数量*售价,ZhangOut>销售金额=数量*卖价";

        readonly Dictionary<string, List<JObject>> data = new Dictionary<string, List<JObject>>();

        List<JObject> C(string name) => data.TryGetValue(name, out var list) ? list : data[name] = new List<JObject>();

        public static JObject Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal })
                return JToken.ReadFrom(reader) as JObject ?? new JObject();
        }

        /// <summary>A store holding the collections of a JSON file ({"Collection": [records]}), or empty; records take the names of the records they point to (Joins).</summary>
        public static Store Load(string file)
        {
            var store = new Store();
            if (!string.IsNullOrEmpty(file))
                foreach (var p in Parse(File.ReadAllText(file)).Properties().Where(x => x.Value is JArray))
                    store.C(p.Name).AddRange(p.Value.Cast<JObject>());
            foreach (var kv in store.data.ToList())
                foreach (var r in kv.Value) store.Join(r, Nouns.Values.FirstOrDefault(n => n.Coll == kv.Key)?.Id);
            return store;
        }

        /// <summary>A copy of one collection (e.g. "Customer", "PiaoOut", "Busy"), to look at what was stored.</summary>
        public JArray Records(string collection)
        {
            lock (data) return Arr(C(collection));
        }

        public static JObject Answer(string error, JToken result) =>
            new JObject { ["ErrorMessage"] = error, ["Result_Data"] = result ?? JValue.CreateNull() };

        public JObject Handle(string name, JObject p)
        {
            lock (data)
            {
                try { return Answer("", Dispatch(name, p)); }
                catch (Fail f) { return Answer(f.Message, null); }
                catch (Exception ex) { return Answer("服务器处理出错：" + ex.Message, null); }
            }
        }

        JToken Dispatch(string name, JObject p)
        {
            if (CardService.Contains(name)) throw new Fail(CardRefusal);
            int bjh = I(p, "bjh");
            switch (name)
            {
                case "operator_LoadCache": return LoadCache(p);
                case "Query_OperatorRight_ByID": return RightsOf(Find(Nouns["operator"], p["operatorId"])["操作员ID"], false);
                case "save_OperatorRight": return SaveRights(Find(Nouns["operator"], p["operatorID"])["操作员ID"], (JArray)p["rights"]);
                case "modify_Operator_Password":
                    {
                        var op = Find(Nouns["operator"], p["operatorID"]);
                        if (((string)op["密码"] ?? "") != S(p, "oPassword")) throw new Fail("原密码错误");
                        op["密码"] = S(p, "newPassword");
                        return true;
                    }
                case "operatorPassword_FenvelioKong": Find(Nouns["operator"], p["operatorID"])["密码"] = ""; return true;
                case "set_piao": case "see_Piao_Busy": return Lock("票", S(p, "piaoleixing"), I(p, "piaoID"), bjh, name.StartsWith("see"));
                case "clear_piao": return Unlock("票", I(p, "piaoID"), bjh);
                case "set_Customer": case "see_Customer_Busy": return Lock("顾客", S(p, "type"), I(p, "CustomerID"), bjh, name.StartsWith("see"));
                case "clear_Customer": return Unlock("顾客", null, bjh);
                case "set_Supplier": case "see_Supplier_Busy": return Lock("供应商", S(p, "type"), I(p, "supplierID"), bjh, name.StartsWith("see"));
                case "clear_Supplier": return Unlock("供应商", null, bjh);
                case "clear_all_by_BenJiHao": return Unlock(null, null, bjh);
                case "query_moRen_Customer": return C("Customer").FirstOrDefault(r => Num(r["是否默认顾客"]) == 1)?.DeepClone() ?? throw new Fail("没有默认顾客");
                case "query_moRen_Supplier": return C("Supplier").FirstOrDefault(r => Num(r["默认供应商"]) == 1)?.DeepClone() ?? throw new Fail("没有默认供应商");
                case "check_goodstiaoma":
                    return (string)C("Goods").FirstOrDefault(r => (string)r["条码"] == S(p, "tiaoma") && !Same(r["商品ID"], p["goodsID"]))?["品名"] ?? "";
                case "query_GoodsPic_byID": return (string)C("GoodsPic").FirstOrDefault(r => Same(r["商品ID"], p["goodsID"]))?["图片"] ?? "";
                case "query_ShouJia": return Price(p);
                case "HistoryPrice_Query": return LastSale(p["goodsID"], p["customerID"])?.DeepClone() ?? new JObject();
                case "get_Serial":
                    return new JArray(C("NowLib").Where(r => Same(r["商品ID"], p["shangPinID"]) && (I(p, "LibID") == 0 || Same(r["仓库ID"], p["LibID"]))
                        && !string.IsNullOrEmpty((string)r["序列号"])).Select(r => (string)r["序列号"]));
                case "setJiFen_TiaoZheng": return Points(p, Num(p["tiaoZhengJiFen"]), 0, null);
                case "setJiFen_ShenHe":
                    {
                        var set = Find(Nouns["setjifen"], p["setID"]);
                        return Points(p, 0, Num(set["消耗积分"]) * Num(p["shuLiang"]), (string)set["兑现商品"]);
                    }
                case "Serial_LiuTong": // the purchase and sales lines whose serial list (",SN1,SN2,") holds it
                    return new JArray(C("ZhangIn").Concat(C("ZhangOut")).Where(l => ((string)l["序列号"] ?? "").Split(',').Contains(S(p, "Serial")))
                        .OrderBy(l => Date(l["日期"])).Select(l => Merge(new JObject
                        { ["原因"] = l["入库方式"] ?? l["销售方式"], ["供应商或顾客"] = l["供应商名称"] ?? l["顾客名称"] }, l)));
                case "query_PanDianDetail": return CountLines(p);
                case "save_PanDianDetail": return SaveCounts(p);
                case "cancel_ZiJinLiuShui": return Void(Find(Nouns["zijinliushui"], p["feiYongID"]));
                case "save_JiShouRuFenvelioChu": case "save_JiLiuZhuan": return Post(name, p);
                case "shenHe_PiaoOut": case "shenHe_YingShou": case "shenHe_YingFu": case "shenHe_YuShou": return Pay(name, p);
                case "query_ZiJinMingXi": return Assets(p);
                case "ClearData":
                    foreach (var t in S(p, "types").Split(','))
                        foreach (var m in Cleared.Split(',').Select(x => x.Split('=')).Where(x => x[0] == t.Trim())) C(m[1]).Clear();
                    return true;
                case "query_JinXiaoCun": return JinXiaoCun(p);
                case "query_DaySaleReport": case "query_MonthSaleReport": return SaleChart(name, p);
                case "query_JieMianGaiShu":
                    {
                        var day = Date(p["riQi"]);
                        var sold = C("PiaoOut").Where(r => (string)r["票状态"] != "草稿" && Date(r["日期"]).ToString("yyyyMM") == day.ToString("yyyyMM")).ToList();
                        var today = sold.Where(r => Date(r["日期"]).Date == day.Date).ToList();
                        return new JObject
                        {
                            ["今日销售额"] = today.Sum(r => Num(r["销售金额"])), ["今日来客量"] = today.Count,
                            ["今日利润"] = today.Sum(r => Num(r["利润"])), ["本月销售额"] = sold.Sum(r => Num(r["销售金额"])),
                        };
                    }
                case "query_ZiJinGaiShu":
                    {
                        var o = new JObject();
                        foreach (var k in new[] { "现金", "银行", "固定资产" })
                            o[k] = C("FinanceZiChan").Where(r => (string)r["资产类别"] == k).Sum(r => Num(r["金额"]));
                        return o;
                    }
            }
            return Generic(Odd.TryGetValue(name, out var alias) ? alias : name, name, p);
        }

        /// <summary>verb_Noun[_ByX][_HuiZong][_MingXi][_HeJi], or Noun_verb.</summary>
        JToken Generic(string name, string called, JObject p)
        {
            var t = name.Split('_').ToList();
            string verb = Verbs.Contains(t[0].ToLowerInvariant()) ? Pop(t, 0)
                : t.Count > 1 && Verbs.Contains(t[t.Count - 1].ToLowerInvariant()) ? Pop(t, t.Count - 1) : null;
            bool heji = Drop(t, "heji"), huiZong = Drop(t, "huizong") && !Drop(t, "mingxi"), open = Drop(t, "weiwancheng");
            Drop(t, "mingxi");
            Drop(t, "bytype");
            string by = t.Count > 1 && t[t.Count - 1].StartsWith("by", StringComparison.OrdinalIgnoreCase) ? Pop(t, t.Count - 1) : null;
            string key = string.Join("_", t).ToLowerInvariant();
            if (verb == null || !Nouns.TryGetValue(key, out var n))
                throw new Fail("未知的方法: " + called);
            switch (verb)
            {
                case "save": case "set": return Save(n, p, SaveAnswersId.Contains(called));
                case "delete": case "clear": return Delete(n, p);
                case "shenhe": case "fanshenhe": return Approve(n, p, verb == "shenhe");
                case "copy": return Copy(n, p);
            }
            var first = p.Properties().FirstOrDefault();
            if (by != null)
                return Wrap(n, Find(n, first?.Value, by == "byid" ? n.Id : Fields[first.Name]));
            var list = Filter(n, p);
            if (open) list = list.Where(r => (string)r[n.Type] != n.Approved);
            if (key == "nowlibyujing") list = list.Where(r => Num(r["数量"]) < Num(r["预警下限"]));
            list = Narrow(n, p, list);
            if (huiZong) list = list.GroupBy(r => (string)r["商品ID"]).Select(g => Merge((JObject)g.First().DeepClone(), Sum(g)));
            // A payment lists its total, its payment methods and its operator's name.
            if (n.Coll == "ShouFuKuan")
                list = list.Select(r => Merge(new JObject { ["金额"] = r["总金额"], ["付款方式"] = Methods(r), ["操作员"] = Get(C("Operator"), "操作员ID", r["操作员ID"])?["姓名"] }, r));
            if (heji) return Sum(list);
            if (n.Id == "") return list.FirstOrDefault()?.DeepClone() ?? new JObject();
            int pn = Math.Max(I(p, "pn"), 1), ps = I(p, "ps");
            return Arr(ps > 0 ? list.Skip((pn - 1) * ps).Take(ps) : list);
        }

        IEnumerable<JObject> Filter(Noun n, JObject p)
        {
            IEnumerable<JObject> q = C(n.Coll);
            foreach (var x in p.Properties())
            {
                var v = x.Value;
                string s = v.Type == JTokenType.Null ? "" : v.ToString(), f;
                if (s == "" || s == "0" || s == "未知" || s == "不限" || s.StartsWith("所有")) continue;
                if (Keywords.Contains(x.Name))
                    q = q.Where(r => r.Properties().Any(y => y.Value.Type == JTokenType.String && ((string)y.Value).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0));
                else if (x.Name == "type" || x.Name == "TeJiaTingYong") { if (n.Type != null) q = q.Where(r => TypeIs(r[n.Type], s)); }
                else if (x.Name == "isQianKuanPiao") { if (s == "True") q = q.Where(r => Num(r["欠款额"]) != 0); }
                else if (Fields.TryGetValue(x.Name, out f) && C(n.Coll).Any(r => r[f] != null)) // a field the noun's records hold
                    q = q.Where(r => r[f] != null && (f == "分类编号" ? ((string)r[f] ?? "").StartsWith(s) : Same(r[f], v) || (r[f].Type == JTokenType.String && ((string)r[f]).EndsWith(s))));
            }
            DateTime from = Date(p["startTime"]), to = Date(p["endTime"]);
            if (from.Year > 1)
                q = q.Where(r =>
                {
                    var d = Date(r["日期"] ?? r["录入日期"]);
                    return d.Year <= 1 || (d.Date >= from.Date && (to.Year <= 1 || d.Date <= to.Date));
                });
            return q;
        }

        static bool TypeIs(JToken field, string t)
        {
            if (t.StartsWith("全部") || t.StartsWith("所有") || t == "显示全部" || t == "不限") return true;
            if (Running.Contains(t)) return Num(field) == 0; // a stop flag a record lacks is unset
            if (Stopped.Contains(t)) return Num(field) != 0;
            if (field == null) return false;
            t = States.Split(',').Select(a => a.Split('=')).FirstOrDefault(a => a[0] == t)?[1] ?? t;
            if (field.Type != JTokenType.String) return true;
            string v = (string)field;
            return v != "" && t.StartsWith(v);
        }

        JToken Save(Noun n, JObject p, bool answerId)
        {
            var obj = (JObject)p.Properties().Select(x => x.Value).OfType<JObject>().FirstOrDefault()?.DeepClone() ?? new JObject();
            foreach (var x in p.Properties().Where(x => x.Value is JValue))
                if (Fields.TryGetValue(x.Name, out var f) && obj[f] == null) obj[f] = x.Value.DeepClone();
            var coll = C(n.Coll);
            if (n.Id == "")
            {
                if (coll.Count == 0) coll.Add(obj); else Merge(coll[0], obj);
                return true;
            }
            var rec = Get(coll, n.Id, obj[n.Id]);
            if (rec == null)
            {
                rec = obj;
                if (Num(rec[n.Id]) == 0) rec[n.Id] = NextId(coll, n.Id);
                if (n.Coll == "GoodsType" && rec["分类编号"] == null) rec["分类编号"] = ClassCode(coll, rec);
                if (n.Lines != null) NewTicket(n, rec);
                else if (n.Draft != null && rec[n.Type] == null) rec[n.Type] = n.Draft;
                coll.Add(rec);
            }
            else Merge(rec, obj);
            Join(rec, n.Id);
            // A record that names its operator (操作员) only by name holds that operator's ID too; a ticket's lines inherit it.
            if (rec["操作员ID"] == null && Get(C("Operator"), "姓名", rec["操作员"]) is JObject op) rec["操作员ID"] = op["操作员ID"].DeepClone();
            var arr = p.Properties().Select(x => x.Value).OfType<JArray>().FirstOrDefault();
            if (arr != null && n.Lines != null)
            {
                var lines = C(n.Lines);
                lines.RemoveAll(l => Same(l[n.Id], rec[n.Id]));
                foreach (var line in arr.OfType<JObject>())
                {
                    var l = (JObject)line.DeepClone();
                    foreach (var a in Amounts.Split(',').Select(a => a.Split('>', '=', '*')).Where(a => a[0] == n.Lines && l[a[1]] == null))
                        l[a[1]] = Num(l[a[2]]) * Num(l[a[3]]);
                    l[n.Id] = rec[n.Id].DeepClone();
                    if (Num(l[n.LineId]) == 0) l[n.LineId] = NextId(lines, n.LineId);
                    foreach (var h in rec.Properties()) if (l[h.Name] == null) l[h.Name] = h.Value.DeepClone();
                    Join(l, n.LineId);
                    lines.Add(l);
                }
                foreach (var a in Amounts.Split(',').Select(a => a.Split('>', '=')).Where(a => a[0] == n.Lines && Num(rec[a[1]]) == 0))
                    rec[a[1]] = lines.Where(l => Same(l[n.Id], rec[n.Id])).Sum(l => Num(l[a[1]]));
                Costs(n, rec);
            }
            return answerId ? rec[n.Id].DeepClone() : true;
        }

        static void NewTicket(Noun n, JObject rec)
        {
            rec[n.Type] = n.Draft ?? "草稿";
            if (Date(rec["日期"]).Year <= 1) rec["日期"] = DateTime.Now.ToString("s");
            if (Date(rec["时间"]).Year <= 1) rec["时间"] = DateTime.Now.ToString("s");
            if (string.IsNullOrEmpty((string)rec["票号"])) rec["票号"] = DateTime.Now.ToString("yyyyMMdd") + "-" + rec[n.Id];
        }

        JToken Delete(Noun n, JObject p)
        {
            var id = p.Properties().FirstOrDefault()?.Value;
            if (C(n.Coll).RemoveAll(r => Same(r[n.Id], id)) == 0) throw new Fail("没有找到记录：" + id);
            if (n.Lines != null) C(n.Lines).RemoveAll(l => Same(l[n.Id], id));
            return true;
        }

        /// <summary>Flips a ticket's state (a payment sent along is kept in ShouFuKuan); a payment approval stores the payment.</summary>
        JToken Approve(Noun n, JObject p, bool yes)
        {
            if (n.Approved == null) return Save(n, p, false);
            var rec = Find(n, p.Properties().FirstOrDefault()?.Value);
            string state = yes ? n.Approved : n.Draft ?? "草稿";
            Book(n, rec, p, yes);
            rec[n.Type] = state;
            if (n.Lines != null)
                foreach (var l in C(n.Lines).Where(l => Same(l[n.Id], rec[n.Id]))) l[n.Type] = state;
            var pay = p.Properties().Select(x => x.Value).OfType<JObject>().FirstOrDefault();
            if (yes && pay != null)
            {
                var payments = C("ShouFuKuan");
                var c = Merge((JObject)pay.DeepClone(), new JObject { ["收付款ID"] = NextId(payments, "收付款ID"), [n.Id] = rec[n.Id].DeepClone() });
                foreach (var k in new[] { "顾客ID", "供应商ID", "日期" }) if (rec[k] != null && c[k] == null) c[k] = rec[k].DeepClone();
                Join(c, "收付款ID");
                payments.Add(c);
                // The ticket shows what was collected, and by whom (its operator).
                foreach (var k in new[] { "优惠额", "欠款额", "收银", "找零", "收款人", "付款人" }) if (pay[k] != null) rec[k] = pay[k].DeepClone();
                rec["收款额"] = Num(pay["总金额"]);
                if (pay["收款明细"] != null) rec["付款方式"] = Methods(pay);
                if (rec["收款员"] == null) rec["收款员"] = rec["操作员"]?.DeepClone() ?? "";
            }
            return true;
        }

        JToken Copy(Noun n, JObject p)
        {
            var src = Find(n, p.Properties().FirstOrDefault()?.Value);
            var coll = C(n.Coll);
            var rec = (JObject)src.DeepClone();
            rec[n.Id] = NextId(coll, n.Id);
            rec.Remove("票号");
            rec.Remove("日期");
            if (n.Lines != null) NewTicket(n, rec);
            coll.Add(rec);
            if (n.Lines != null)
            {
                var lines = C(n.Lines);
                foreach (var l in lines.Where(l => Same(l[n.Id], src[n.Id])).ToList())
                {
                    var c = Merge((JObject)l.DeepClone(), new JObject { [n.Id] = rec[n.Id].DeepClone(), [n.LineId] = NextId(lines, n.LineId) });
                    foreach (var h in new[] { n.Type, "票号", "日期" }) c[h] = rec[h].DeepClone();
                    lines.Add(c);
                }
            }
            return true;
        }

        JToken Wrap(Noun n, JObject rec)
        {
            if (n.Wrap == null) return rec.DeepClone();
            var w = n.Wrap.Split(',');
            var o = new JObject { [w[0]] = rec.DeepClone() };
            if (w.Length > 1 && w[1] != "") o[w[1]] = Arr(C(n.Lines).Where(l => Same(l[n.Id], rec[n.Id])));
            foreach (var m in w.Skip(2).Select(x => Named.Split(',').First(a => a.StartsWith(x + "=")).Split('=', '>')))
                o[m[0]] = Get(C(m[1]), m[2], rec[m[2]])?.DeepClone();
            return o;
        }

        /// <summary>Sums the numeric fields (not the IDs) of the rows, with their count as 记录数.</summary>
        static JObject Sum(IEnumerable<JObject> rows)
        {
            var o = new JObject();
            var fractional = new HashSet<string>();
            int count = 0;
            foreach (var r in rows)
            {
                count++;
                foreach (var x in r.Properties().Where(x => (x.Value.Type == JTokenType.Integer || x.Value.Type == JTokenType.Float) && !x.Name.EndsWith("ID")))
                {
                    if (x.Value.Type == JTokenType.Float) fractional.Add(x.Name);
                    o[x.Name] = Num(o[x.Name]) + Num(x.Value);
                }
            }
            foreach (var x in o.Properties().Where(x => !fractional.Contains(x.Name))) x.Value = (long)Num(x.Value);
            o["记录数"] = count;
            foreach (var a in Totals.Split(',').Select(a => a.Split('=')))
                if (o[a[1]] != null && o[a[0]] == null) o[a[0]] = o[a[1]].DeepClone();
            return o;
        }

        void Join(JObject rec, string own)
        {
            foreach (var j in Joins.Split(';').Select(j => j.Split('>')))
            {
                var src = j[0] == own ? null : Get(C(j[1]), j[0], rec[j[0]]);
                if (src == null) continue;
                foreach (var f in j[2].Split(',').Select(f => f.Split('=')))
                    if (rec[f[0]] == null) rec[f[0]] = src[f[f.Length - 1]]?.DeepClone();
            }
        }

        JToken LoadCache(JObject p)
        {
            var op = Find(Nouns["operator"], p["operatorId"]);
            bool right = string.Equals(Md5((string)op["密码"] ?? ""), S(p, "operatorPwd"), StringComparison.OrdinalIgnoreCase);
            var o = new JObject { ["isPWDRight"] = right };
            if (!right) return o;
            var seats = C("BenJiHao");
            var seat = seats.FirstOrDefault(r => (string)r["硬件标识"] == S(p, "biaoshi"));
            if (seat == null) seats.Add(seat = new JObject { ["硬件标识"] = S(p, "biaoshi"), ["本机号"] = NextId(seats, "本机号") });
            o["benJiHao"] = seat["本机号"].DeepClone();
            o["operatorRightList"] = RightsOf(op["操作员ID"], false);
            o["libList"] = Arr(C("Lib"));
            o["customerTypeList"] = Arr(C("CustomerType"));
            o["globalSet"] = C("SysSetting").FirstOrDefault()?.DeepClone() ?? new JObject();
            o["shouJiaXuanXiang"] = new JArray(C("ShouJiaXuanXiang").Select(r => (string)r["名称"]));
            return o;
        }

        /// <summary>The right list (Right), each flagged with whether the operator holds it (OperatorRight rows); all = false lists only those held.</summary>
        JArray RightsOf(JToken operatorId, bool all)
        {
            var held = new HashSet<decimal>(C("OperatorRight").Where(r => Same(r["操作员ID"], operatorId)).Select(r => Num(r["权限ID"])));
            return new JArray(C("Right").Where(r => all || held.Contains(Num(r["权限ID"])))
                .Select(r => Merge((JObject)r.DeepClone(), new JObject { ["Is是否有权限"] = held.Contains(Num(r["权限ID"])) })));
        }

        JToken SaveRights(JToken operatorId, JArray rights)
        {
            var rows = C("OperatorRight");
            foreach (var r in rights.OfType<JObject>())
            {
                rows.RemoveAll(x => Same(x["操作员ID"], operatorId) && Same(x["权限ID"], r["权限ID"]));
                if ((bool?)r["Is是否有权限"] == true) rows.Add(new JObject { ["操作员ID"] = operatorId.DeepClone(), ["权限ID"] = r["权限ID"].DeepClone() });
            }
            return true;
        }

        /// <summary>Busy locks (Busy): a second device (bjh) is refused until the holder clears; see_ answers false instead.</summary>
        JToken Lock(string kind, string type, int id, int bjh, bool see)
        {
            var locks = C("Busy");
            var held = locks.FirstOrDefault(r => (string)r["类别"] == kind && (string)r["类型"] == type && (int)r["ID"] == id);
            if (held != null && (int)held["本机号"] != bjh)
            {
                if (see) return false;
                throw new Fail(kind + id + "正被" + held["本机号"] + "号机使用，请稍后再试");
            }
            if (held == null) locks.Add(new JObject { ["类别"] = kind, ["类型"] = type, ["ID"] = id, ["本机号"] = bjh });
            return true;
        }

        /// <summary>Clears this device's locks (of one kind, on one ID), whatever type name they were set under.</summary>
        JToken Unlock(string kind, int? id, int bjh)
        {
            C("Busy").RemoveAll(r => (kind == null || (string)r["类别"] == kind) && (id == null || (int)r["ID"] == id) && (int)r["本机号"] == bjh);
            return true;
        }

        JObject LastSale(JToken goodsId, JToken customerId) =>
            C("ZhangOut").LastOrDefault(l => Same(l["商品ID"], goodsId) && Same(l["顾客ID"], customerId));

        /// <summary>The last price sold to the customer when asked for first, else the price field the customer is set to (选定价格), else 零售价.</summary>
        JToken Price(JObject p)
        {
            var goods = Find(Nouns["goods"], p["goodsID"]);
            var last = (bool?)p["isliShiJiaYouXian"] == true ? LastSale(p["goodsID"], p["customerID"]) : null;
            if (last != null) return last["卖价"]?.DeepClone();
            var field = (string)Get(C("Customer"), "顾客ID", p["customerID"])?["选定价格"];
            return (goods[string.IsNullOrEmpty(field) ? "零售价" : field] ?? goods["零售价"])?.DeepClone();
        }

        /// <summary>A stocktake's lines for one warehouse: its stock (NowLib, per goods, or per supplier / batch when the count tells them
        /// apart) with the quantity counted so far (PanDianDetail) and the difference.</summary>
        JToken CountLines(JObject p)
        {
            var count = Find(Nouns["pandian"], p["panDianID"]);
            bool bySupplier = Num(count["是否区分供应商"]) == 1, byBatch = Num(count["是否区分批号"]) == 1;
            var counted = C("PanDianDetail").Where(l => Same(l["盘点ID"], p["panDianID"]) && Same(l["仓库ID"], p["libID"])).ToList();
            return new JArray(C("NowLib").Where(r => Same(r["仓库ID"], p["libID"]))
                .GroupBy(r => r["商品ID"] + "|" + (bySupplier ? r["供应商ID"] : null) + "|" + (byBatch ? r["批号"] : null)).Select(g =>
                {
                    var r = g.First();
                    var o = new JObject
                    {
                        ["商品ID"] = r["商品ID"].DeepClone(), ["供应商ID"] = bySupplier ? r["供应商ID"].DeepClone() : 0, ["批号"] = byBatch ? r["批号"]?.DeepClone() : "",
                        ["仓库ID"] = r["仓库ID"].DeepClone(), ["库存数量"] = g.Sum(x => Num(x["数量"])), ["是否区分供应商"] = bySupplier ? 1 : 0, ["是否区分批号"] = byBatch ? 1 : 0,
                    };
                    Join(o, null);
                    var c = counted.FirstOrDefault(l => Same(l["商品ID"], o["商品ID"]) && Num(l["供应商ID"]) == Num(o["供应商ID"]) && (string)l["批号"] == (string)o["批号"]);
                    if (c != null)
                    {
                        o["盘点数量"] = c["盘点数量"].DeepClone();
                        o["差异数量"] = Num(c["盘点数量"]) - Num(o["库存数量"]);
                    }
                    return o;
                }));
        }

        /// <summary>Adds each posted count (the change since the last save) to the stored one.</summary>
        JToken SaveCounts(JObject p)
        {
            Find(Nouns["pandian"], p["panDianID"]);
            var lines = C("PanDianDetail");
            foreach (var d in ((JArray)p["details"]).OfType<JObject>())
            {
                var l = lines.FirstOrDefault(x => Same(x["盘点ID"], p["panDianID"]) && Same(x["仓库ID"], p["libID"]) && Same(x["商品ID"], d["商品ID"])
                    && Num(x["供应商ID"]) == Num(d["供应商ID"]) && (string)x["批号"] == ((string)d["批号"] ?? ""));
                if (l == null)
                    lines.Add(l = new JObject
                    {
                        ["盘点明细ID"] = NextId(lines, "盘点明细ID"), ["盘点ID"] = p["panDianID"].DeepClone(), ["仓库ID"] = p["libID"].DeepClone(),
                        ["商品ID"] = d["商品ID"].DeepClone(), ["供应商ID"] = Num(d["供应商ID"]), ["批号"] = (string)d["批号"] ?? "", ["盘点数量"] = 0m,
                    });
                l["盘点数量"] = Num(l["盘点数量"]) + Num(d["盘点数量"]);
                l["操作员"] = S(p, "operatorName");
            }
            return true;
        }

        JToken Points(JObject p, decimal add, decimal spend, string item)
        {
            var c = Find(Nouns["customer"], p["customerID"]);
            decimal left = Num(c["积分"]) + add - spend;
            if (left < 0) throw new Fail("积分不足");
            c["积分"] = left;
            var log = C("JiFenBianHua");
            log.Add(new JObject
            {
                ["兑现记录ID"] = NextId(log, "兑现记录ID"), ["顾客ID"] = c["顾客ID"].DeepClone(), ["顾客名称"] = c["顾客名称"]?.DeepClone(),
                ["日期"] = DateTime.Now.ToString("s"), ["积分调整"] = add, ["积分兑现"] = spend, ["积分余额"] = left, ["兑现商品"] = item,
                ["操作员"] = S(p, "operatorName"), ["备注"] = S(p, "beiZhu"),
            });
            return true;
        }

        JObject Find(Noun n, JToken value, string field = null) =>
            Get(C(n.Coll), field ?? n.Id, value) ?? throw new Fail("没有找到记录：" + value);

        static JObject Get(List<JObject> coll, string field, JToken value) =>
            value == null || value.Type == JTokenType.Null || value.ToString() == "" || value.ToString() == "0" ? null : coll.FirstOrDefault(r => Same(r[field], value));

        /// <summary>A new goods category's code: its parent's code and the next three digits among the parent's children.</summary>
        static string ClassCode(List<JObject> coll, JObject rec)
        {
            string parent = (string)Get(coll, "分类ID", rec["上级ID"])?["分类编号"] ?? "";
            int last = coll.Select(r => (string)r["分类编号"] ?? "").Where(c => c.Length == parent.Length + 3 && c.StartsWith(parent))
                .Select(c => int.TryParse(c.Substring(parent.Length), out var i) ? i : 0).DefaultIfEmpty(0).Max();
            return parent + (last + 1).ToString("000");
        }

        static long NextId(List<JObject> coll, string field) => coll.Count == 0 ? 1 : (long)coll.Max(r => Num(r[field])) + 1;

        static string Methods(JToken pay) => string.Join(",", (pay["收款明细"] as JArray ?? new JArray()).Select(m => (string)m["付款方式"]).Distinct());

        static JObject Merge(JObject into, JObject from)
        {
            foreach (var x in from.Properties()) into[x.Name] = x.Value.DeepClone();
            return into;
        }

        static JArray Arr(IEnumerable<JObject> rows) => new JArray(rows.Select(r => r.DeepClone()));

        static bool Same(JToken a, JToken b)
        {
            if (a == null || b == null || a.Type == JTokenType.Null || b.Type == JTokenType.Null) return false;
            string x = a.ToString(), y = b.ToString();
            return x == y || (decimal.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out var m)
                && decimal.TryParse(y, NumberStyles.Any, CultureInfo.InvariantCulture, out var k) && m == k);
        }

        static decimal Num(JToken v)
        {
            if (v == null) return 0;
            if (v.Type == JTokenType.Integer || v.Type == JTokenType.Float) return (decimal)v;
            if (v.Type == JTokenType.Boolean) return (bool)v ? 1 : 0;
            var s = v.ToString();
            return s == "是" ? 1 : decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
        }

        static DateTime Date(JToken v) =>
            v != null && DateTime.TryParse(v.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;

        static int I(JObject p, string name) => (int)Num(p[name]);
        static string S(JObject p, string name) => p[name] == null || p[name].Type == JTokenType.Null ? "" : p[name].ToString();
        static string At(string[] a, int i) => i < a.Length && a[i] != "" ? a[i] : null;
        static string Pop(List<string> t, int i) { var s = t[i].ToLowerInvariant(); t.RemoveAt(i); return s; }
        static bool Drop(List<string> t, string token) => t.RemoveAll(x => x.Equals(token, StringComparison.OrdinalIgnoreCase)) > 0;

        static string Md5(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }
    }
}

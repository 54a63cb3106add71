/*
 * Holds the goods and goods-category business calls. It also has converters that reshape a
 * selected GoodsChoose into the line objects used when writing documents. The calls pass an
 * operation name, a comma-separated list of parameter names and the values in that same order to
 * myNetwork.request_BizResult. Several first reject a null object or an ID of 0, returning a
 * BizResult built from a message without calling the helper. The getByGuid overloads search lists
 * already in memory and return the first item with a matching Guid, or null. The converters copy
 * fields one by one into new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_商品
    {
        /// <summary>
        /// 转为商品开单业务传输对象
        /// </summary>
        /// <param name="coodsChoose"></param>
        /// <returns></returns>
        public QueryZhangOutOrder convertOrder(GoodsChoose coodsChoose)
        {
            // Copies the price and stock fields: 参考价2, 参考价3, 参考售价, 零售价, 默认进价, 普通限价, 最低限价 and
            // 不计算库存. It does not copy 副数量 or 启用序列号, which convertZhangIn and convert do carry.
            return new QueryZhangOutOrder()
            {
                不计算库存 = coodsChoose.不计算库存,
                分类编号 = coodsChoose.分类编号,
                副单位 = coodsChoose.副单位,
                单位 = coodsChoose.单位,
                参考价2 = coodsChoose.参考价2,
                参考价3 = coodsChoose.参考价3,
                参考售价 = coodsChoose.参考售价,
                品名 = coodsChoose.品名,
                品牌 = coodsChoose.品牌,
                商品ID = coodsChoose.商品ID,
                商品备注 = coodsChoose.商品备注,
                商品折扣 = coodsChoose.商品折扣,
                商家编码 = coodsChoose.商家编码,
                已停用 = coodsChoose.已停用,
                拼音码 = coodsChoose.拼音码,
                零售价 = coodsChoose.零售价,
                默认进价 = coodsChoose.默认进价,
                规格 = coodsChoose.规格,
                条码 = coodsChoose.条码,
                普通限价 = coodsChoose.普通限价,
                最低限价 = coodsChoose.最低限价,
                图片 = coodsChoose.图片
            };
        }

        /// <summary>
        /// 组装成进货开单的业务传输对象
        /// </summary>
        /// <param name="coodsChoose"></param>
        /// <returns></returns>
        public Query_ZhangIn convertZhangIn(GoodsChoose coodsChoose)
        {
            // Carries 副数量 and 启用序列号 but no prices and no 分类编号. Every field not listed stays at its
            // default in the new Query_ZhangIn.
            return new Query_ZhangIn()
            {
                副数量 = coodsChoose.副数量,
                副单位 = coodsChoose.副单位,
                单位 = coodsChoose.单位,
                商品备注 = coodsChoose.商品备注,
                品名 = coodsChoose.品名,
                品牌 = coodsChoose.品牌,
                商品ID = coodsChoose.商品ID,
                商家编码 = coodsChoose.商家编码,
                拼音码 = coodsChoose.拼音码,
                规格 = coodsChoose.规格,
                启用序列号 = coodsChoose.启用序列号,
                条码 = coodsChoose.条码,
                图片 = coodsChoose.图片
            };
        }

        /// <summary>
        /// 转换为出货开单的商品对象
        /// </summary>
        /// <param name="coodsChoose"></param>
        /// <returns></returns>
        public ZhangOutQuery convert(GoodsChoose coodsChoose)
        {
            // Differs from convertZhangIn by adding 分类编号 and 零售价. The other price fields are left
            // at their defaults.
            return new ZhangOutQuery()
            {
                副数量 = coodsChoose.副数量,
                分类编号 = coodsChoose.分类编号,
                副单位 = coodsChoose.副单位,
                单位 = coodsChoose.单位,
                商品备注 = coodsChoose.商品备注,
                品名 = coodsChoose.品名,
                品牌 = coodsChoose.品牌,
                商品ID = coodsChoose.商品ID,
                商家编码 = coodsChoose.商家编码,
                零售价 = coodsChoose.零售价,
                规格 = coodsChoose.规格,
                图片 = coodsChoose.图片,
                条码 = coodsChoose.条码,
                启用序列号 = coodsChoose.启用序列号,
            };
        }

        /// <summary>
        /// 依据guid查出上级资料
        /// </summary>
        /// <param name="zhangInEdits"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public GoodsType上级 getByGuid(IList<GoodsType上级> zhangInEdits, string guid)
        {
            if (zhangInEdits == null)
            {
                return null;
            }

            // Guid is compared with string ==, so the match is exact and case-sensitive, and only
            // the first match is returned.
            IList<GoodsType上级> find = zhangInEdits.Where(item => item.Guid == guid).ToList();

            if (find == null || find.Count < 1)
            {
                return null;
            }

            return find[0];
        }

        /// <summary>
        /// 依据guid查出商品分类
        /// </summary>
        /// <param name="goodstypes"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public GoodsTypeQuery getByGuid(IList<GoodsTypeQuery> goodstypes, string guid)
        {
            if (goodstypes == null)
            {
                return null;
            }

            // Same lookup as the GoodsType上级 overload, applied here to GoodsTypeQuery rows.
            IList<GoodsTypeQuery> find = goodstypes.Where(item => item.Guid == guid).ToList();

            if (find == null || find.Count < 1)
            {
                return null;
            }

            return find[0];
        }

        /* ——————————————————————
         *  分隔线：商品分类小节
         * ——————————————————————
         */
        /// <summary>
        /// 商品分类查询
        /// </summary>
        /// <param name="名称"></param>
        /// <returns></returns>
        public BizResult<IList<GoodsTypeQuery>> Query_商品分类(string 名称)
        {
            // 名称 is sent as mingCheng without any local check, even when it is empty.
            return myNetwork.request_BizResult<IList<GoodsTypeQuery>>(
                "goodsType_query",
                "mingCheng", 名称);
        }

        /* ——————————————————————
         *  分隔线：商品资料小节
         * ——————————————————————
         */
        /// <summary>
        /// 保存商品资料
        /// </summary>
        /// <param name="save_Goods"></param>
        /// <returns></returns>
        public BizResult<bool> Save_商品(Save_Goods save_Goods)
        {
            if(save_Goods==null)
            {
                // A null save_Goods returns a BizResult built from the message and false, and the
                // request helper is not called.
                return new BizResult<bool>("请传入保存的商品资料", false);
            }

            return myNetwork.request_BizResult<bool>
                ("save_Goods", 
                "goods", save_Goods);
        }

        /// <summary>
        /// 检查商品条码是否有重复
        /// </summary>
        /// <param name="商品ID"></param>
        /// <param name="条码"></param>
        /// <returns></returns>
        public BizResult<string> Check_Goods条码重复(int 商品ID, string 条码)
        {
            // 商品ID and 条码 fill goodsID and tiaoma in that order. The answer is typed as string,
            // not bool.
            return myNetwork.request_BizResult<string>(
                "check_goodstiaoma"
                , "goodsID,tiaoma", 商品ID,条码);
        }

        /// <summary>
        /// 删除商品资料
        /// </summary>
        /// <param name="商品ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_商品资料(int 商品ID)
        {
            // An ID of 0 is treated as missing and answered locally. Query_商品资料, Delete_商品分类 and
            // Query_商品图片 apply the same rule to their IDs.
            if(商品ID==0)
            {
                return new BizResult<bool>("请传入商品ID");
            }

            return myNetwork.request_BizResult<bool>(
                "delete_Goods_ById"
                , "goodsID", 商品ID);
        }

        /// <summary>
        /// 依据ID查询商品资料
        /// </summary>
        /// <param name="商品ID"></param>
        /// <returns></returns>
        public BizResult<GoodsAndGoodsType> Query_商品资料(int 商品ID)
        {
            if(商品ID==0)
            {
                return new BizResult<GoodsAndGoodsType>("请传入商品ID");
            }

            return myNetwork.request_BizResult<GoodsAndGoodsType>(
                "query_Goods_ByID"
                , "goodsID", 商品ID);
        }

        /* ——————————————————————
         *  分隔线：商品分类小节
         * ——————————————————————
         */
        /// <summary>
        /// 新增或修改商品分类
        /// </summary>
        /// <param name="save_GoodsType"></param>
        /// <returns></returns>
        public BizResult<bool> Save_商品分类(Save_GoodsType save_GoodsType)
        {
            if(save_GoodsType==null)
            {
                return new BizResult<bool>("请传入保存的商品分类",false);
            }

            return myNetwork.request_BizResult<bool>(
                "goodsType_save"
                ,"goodsType"
                ,save_GoodsType);
        }

        /// <summary>
        /// 删除商品分类
        /// </summary>
        /// <param name="商品分类ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_商品分类(int 商品分类ID)
        {
            if(商品分类ID==0)
            {
                return new BizResult<bool>("商品分类ID为0",false);
            }

            return myNetwork.request_BizResult<bool>(
                "goodsType_delete"
                ,"goodsTypeID"
                , 商品分类ID);
        }

        /// <summary>
        /// 查询商品图片
        /// </summary>
        /// <param name="商品ID"></param>
        /// <param name="isYuLan">是否预览</param>
        /// <returns></returns>
        public BizResult<string> Query_商品图片(int 商品ID, bool isYuLan = true)
        {
            // Without the 0 check, isYuLan would go to the helper for a nonexistent ID. It
            // defaults to true, so the flag is sent as true unless the caller passes false.
            if (商品ID == 0)
            {
                return new BizResult<string>("请传入商品ID");
            }

            return myNetwork.request_BizResult<string>(
                "query_GoodsPic_byID"
                , "goodsID,isYuLan", 商品ID, isYuLan);
        }

        /// <summary>
        /// 查询商品资料
        /// </summary>
        /// <param name="str_搜索关键词"></param>
        /// <param name="下架状态"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="商品品牌"></param>
        /// <param name="分类编号"></param>
        /// <returns></returns>
        public BizResult<IList<GoodsQuery>> Query_商品资料(string str_搜索关键词
            , GoodsState 下架状态, int 页号, int 页长, string 商品品牌, string 分类编号)
        {
            #region 定义
            string 品牌im = "";
            #endregion

            #region 赋值
            // The literal "所有品牌" is sent as an empty pinPai; any other brand text is sent
            // unchanged. 商品品牌 must not be null, because Equals is called on it.
            if (!商品品牌.Equals("所有品牌"))
            {
                品牌im = 商品品牌;
            }
            #endregion

            #region 查询
            // GoodsState.显示全部 sends an empty TeJiaTingYong, and any other state sends the
            // GoodsState value itself. The two calls differ only in that argument, so their
            // parameter order must stay the same.
            if (下架状态 == GoodsState.显示全部)
            {
                return myNetwork.request_BizResult<IList<GoodsQuery>>(
                    "query_Goods"
                    , "searchKeywords,pn,ps" +
                    ",TeJiaTingYong,pinPai,fenLeiBianHao"
                    , str_搜索关键词, 页号, 页长, ""
                    , 品牌im, 分类编号);
            }
            else
            {
                return myNetwork.request_BizResult<IList<GoodsQuery>>(
                    "query_Goods"
                    , "searchKeywords,pn,ps" +
                                    ",TeJiaTingYong,pinPai,fenLeiBianHao"
                    , str_搜索关键词, 页号, 页长, 下架状态
                    , 品牌im
                    , 分类编号);
            }
            #endregion

        }

        /// <summary>
        /// 开票选择商品时，查询商品资料
        /// </summary>
        /// <param name="搜索关键字"></param>
        /// <param name="仓库ID"></param>
        /// <param name="业务类型"></param>
        /// <param name="顾客ID"></param>
        /// <param name="分类编号"></param>
        /// <param name="页码"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<GoodsChoose>> Query_开票选择商品(
            string 搜索关键字, int 仓库ID, Choose_GoodsState 业务类型, 
            int 顾客ID, string 分类编号, int 页码, int 页长)
        {
            // The seven values follow the order of the name list: searchKeywords, libID, type,
            // customerID, fenLeiBianHao, pn, ps. No argument is checked locally.
            return myNetwork.request_BizResult<IList<GoodsChoose>>(
                "choose_Goods"
                , "searchKeywords,libID,type,customerID" +
                        ",fenLeiBianHao,pn,ps"
                , 搜索关键字, 仓库ID, 业务类型, 顾客ID, 分类编号
                , 页码, 页长);
        }
    }
}

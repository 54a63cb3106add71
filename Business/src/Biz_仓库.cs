/*
 * Wraps the Lib operations. Query, save, delete and the list of Lib not yet counted for a 盘点单 each
 * pass three things to myNetwork.request_BizResult: an operation name, a comma-separated list of
 * parameter names, and the matching values in the same order. The other methods filter an
 * IList<Lib> already in memory. Those in-memory helpers return null when the list itself is null,
 * so callers have to check for null as well as for an empty or missing match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_仓库
    {
        public BizResult<IList<Lib>> Query_仓库(Lib_State lib_State, string str_仓库名称)
        {
            return myNetwork.request_BizResult<IList<Lib>>(
                "query_Lib"
                , "libName,type"
                , str_仓库名称,
                lib_State.Equals(Lib_State.显示全部) ? "" : lib_State.ToString()
                );
        }

        public BizResult<bool> Save_仓库(SaveLib saveLib)
        {
            return myNetwork.request_BizResult<bool>("save_Lib", "lib", saveLib);
        }

        public BizResult<IList<Lib>> Query_盘点单未盘仓库(int 盘点单ID)
        {
            // An ID of 0 is answered locally with a BizResult built from a message string, and the
            // request helper is not called.
            if (盘点单ID == 0)
            {
                return new BizResult<IList<Lib>>("盘点单ID为空");
            }

            return myNetwork.request_BizResult<IList<Lib>>(
                "lib_query_for_PanDian"
                , "panDianID", 盘点单ID);
        }

        public BizResult<bool> Delete_仓库(int 仓库ID)
        {
            if (仓库ID == 0)
            {
                return new BizResult<bool>("仓库ID为空");
            }

            return myNetwork.request_BizResult<bool>(
                "delete_Lib", "libID", 仓库ID);
        }

        public Lib Query_仓库_By仓库ID(IList<Lib> libs, int 仓库ID)
        {
            if (libs==null)
            {
                return null;
            }

            return libs.Where(item=>item.仓库ID==仓库ID).FirstOrDefault();
        }

        public IList<Lib> Query_非停用(IList<Lib> libs)
        {
            if(libs==null)
            {
                return null;
            }

            // Keeps only items whose 已停用 is exactly 0, so any other value counts as stopped. The
            // result is a new list, not a view of libs.
            return libs.Where(item => item.已停用==0).ToList();
        }

        public Lib get_仓库_By_仓库ID(IList<Lib> libs, int 仓库ID)
        {
            if (libs == null)
            {
                return null;
            }

            // Gives the same result as Query_仓库_By仓库ID: the first item with an equal 仓库ID, or null
            // when none match.
            List<Lib> list= libs.Where(item => item.仓库ID == 仓库ID).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        public IList<Lib> Query_仓库_By名称(IList<Lib> libs,string str_名称)
        {
            if (libs==null)
            {
                return null;
            }
            // Contains is an ordinal, case-sensitive substring test, so an empty str_名称 keeps
            // every item.
            return libs.Where( item=>item.仓库名称.Contains(str_名称)).ToList();
        }
    }
}

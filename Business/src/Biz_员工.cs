/*
 * Wraps Employee operations. Query by EmployeeType, lookup by ID, save and delete go through
 * myNetwork.request_BizResult, and three helpers search an employee list already loaded, by 姓名 or
 * by 员工ID. The list helpers return null for a null list and otherwise the first match or null. Two
 * employees with the same 姓名 therefore resolve to whichever comes first in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_员工
    {
        /// <summary>
        /// 查询员工资料
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public BizResult<IList<Employee>> Query_员工(EmployeeType type)
        {
            // The EmployeeType member named 全部员工 is sent as an empty type string. The check
            // compares ToString() text, so renaming that member changes which branch runs.
            if (type.ToString().Equals("全部员工"))
            {
                return myNetwork.request_BizResult<IList<Employee>>(
                    "query_Employee"
                    , "type", "");
            }
            else
            {
                // Here the EmployeeType value itself is passed, not its name text.
                return myNetwork.request_BizResult<IList<Employee>>(
                    "query_Employee"
                    , "type", type);
            }
        }

        /// <summary>
        /// 依据ID查询员工信息
        /// </summary>
        /// <param name="员工ID"></param>
        /// <returns></returns>
        public BizResult<Employee> Query_员工_ByID(int 员工ID)
        {
            return myNetwork.request_BizResult<Employee>(
                "query_Employee_ByID"
                , "yuanGongID", 员工ID);
        }

        /// <summary>
        /// 保存员工资料
        /// </summary>
        /// <param name="员工"></param>
        /// <returns></returns>
        public BizResult<bool> Save_员工(Employee 员工)
        {
            return myNetwork.request_BizResult<bool>(
                "save_Employee", 
                "employee", 员工);
        }

        /// <summary>
        /// 删除员工
        /// </summary>
        /// <param name="员工ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_员工(int 员工ID)
        {
            return myNetwork.request_BizResult<bool>(
                "delete_Employee_ById", 
                "yuanGongID", 员工ID);
        }

        /// <summary>
        /// 在员工集合中查找第一个姓名为指定姓名的员工
        /// </summary>
        /// <param name="employees"></param>
        /// <param name="姓名"></param>
        /// <returns></returns>
        public Employee Query_员工(IList<Employee> employees, string 姓名)
        {
            if (employees == null)
            {
                return null;
            }

            // String == compares by value, so a null 姓名 matches employees whose 姓名 is null.
            return employees.Where(item => item.姓名 == 姓名).FirstOrDefault();
        }

        public Employee Query_员工(IList<Employee> employees,int 员工ID)
        {
            if(employees==null)
            {
                return null;
            }

            // Returns the first employee with an equal 员工ID, or null if none has it.
            return employees.Where(item => item.员工ID ==员工ID).FirstOrDefault();
        }

        //依据姓名获取员工资料
        public Employee get_员工_By_姓名(IList<Employee>list ,string  姓名)
        {
            // Unlike the Query_员工 list overload, an empty list also short-circuits to null;
            // otherwise the result is the same first match by 姓名.
            if (list == null || list.Count < 1)
            {
                return null;
            }

            IList<Employee> find = list.Where(i => i.姓名 == 姓名).ToList();

            if (find == null || find.Count < 1)
            {
                return null;
            }
            return find[0];
        }
    }
}

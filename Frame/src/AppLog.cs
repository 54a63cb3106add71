/*
 * Echoes each message to the debug output and keeps the newest run of messages in one shared
 * string.
 */
using System.Diagnostics;

namespace Frame
{
    /// <summary>
    /// 运行日志：最新的一段记在 global_Set.NewestErrorLog（诊断页显示）
    /// </summary>
    public static class AppLog
    {
        /// <param name="is_新日志">true 时从这一条重新开始记</param>
        public static void Write(string msg, bool is_新日志 = false)
        {
            Debug.WriteLine(msg);
            var set = global_Set.Instance;
            // A new run or an empty log restarts with msg; otherwise msg is appended after a
            // newline, so "a" then "b" gives "a\nb".
            set.NewestErrorLog = is_新日志 || string.IsNullOrEmpty(set.NewestErrorLog) ? msg : set.NewestErrorLog + "\n" + msg;
        }
    }
}

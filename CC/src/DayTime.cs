using System.Windows.Forms;
using CC.UI.Forms;
using CC.UI.Controls;
using System.Web;

namespace CC
{
    /// <summary>
    /// Members take the values 0 to 11 in declaration order. Inserting or reordering a member
    /// shifts the numeric value of every member after it.
    /// </summary>
    public enum DayTime
    {
        /// <summary>
        /// 上午
        /// </summary>
        J,
        /// <summary>
        /// 中午
        /// </summary>
        Z,
        /// <summary>
        /// 晚上
        /// </summary>
        Q,
        /// <summary>
        /// 昨天上午
        /// </summary>
        YZ,
        /// <summary>
        /// 昨天中午
        /// </summary>
        LZ,
        /// <summary>
        /// 昨天晚上
        /// </summary>
        SZ,
        /// <summary>
        /// 昨天
        /// </summary>
        Y,
        /// <summary>
        /// 前天
        /// </summary>
        L,
        /// <summary>
        /// 大前天
        /// </summary>
        S,
        /// <summary>
        /// 明年
        /// </summary>
        LY,
        /// <summary>
        ///今年
        /// </summary>
        YN,
        /// <summary>
        /// 去年
        /// </summary>
        YNQ
    }
}

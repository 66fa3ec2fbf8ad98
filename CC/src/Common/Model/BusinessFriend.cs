/*
 * A plain holder for one group member's fields, all kept as the strings passed to the constructor.
 */
using System;

namespace CC.Common.Model
{
    /// <summary>
    /// A member of a group. IsManage is "2" for the group's activator, "1" for an admin, else "0".
    /// </summary>
    public class BusinessFriend
    {
        public BusinessFriend(string userId, string userName, string isShield, string userType, string headerNum, string isValidate, string isManage)
        {
            UserId = userId;
            UserName = userName;
            IsShield = isShield;
            UserType = userType;
            HeaderNum = headerNum;
            IsValidate = isValidate;
            // Any value other than exactly "1" or "2", such as null, "3" or " 1", is stored as
            // "0"; the property setter itself does not normalize.
            IsManage = isManage == "1" || isManage == "2" ? isManage : "0";
        }

        public string UserId { get; set; }
        public string UserName { get; set; }
        public string IsShield { get; set; }
        public string UserType { get; set; }
        public string HeaderNum { get; set; }
        public string IsValidate { get; set; }
        public string IsManage { get; set; }
    }
}

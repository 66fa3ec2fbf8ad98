/*
 * Holds one business district as a set of string values exposed through read-write properties,
 * with no logic or validation. Each constructor fills a different subset of fields, and any field
 * it skips stays null until a setter assigns it, so callers must know which constructor built an
 * instance before reading Target, Descript, UserName, IsShield or Authentication.
 */
using System;

namespace CC.Common.Model
{
    public class BusinessDistrict
    {
        private string id;
        private string num;
        private string name;
        private string isManage;
        private string target;
        private string descript;
        private string username;
        private string isShield;
        private string authentication;
        public string Id{set{id = value;}get{return id;}}
        public string Num { set { num = value; } get { return num; } }
        public string Name { set { name = value; } get { return name; } }
        public string IsManage { set { isManage = value; } get { return isManage; } }
        public string Target { set { target = value; } get { return target; } }
        public string Descript { set { descript = value; } get { return descript; } }
        public string UserName { set { username = value; } get { return username; } }
        public string IsShield { set { isShield = value; } get { return isShield; } }
        public string Authentication { set { authentication = value; } get { return authentication; } }
        /// <summary>
        /// Sets the four identifying fields only; the other five stay null.
        /// </summary>
        public BusinessDistrict(string id, string num, string name, string isManage)
        {
            this.id = id;
            this.num = num;
            this.name = name;
            this.isManage = isManage;
        }
        public BusinessDistrict(string id, string num, string name, string isManage,String isShield)
        {
            this.id = id;
            this.num = num;
            this.name = name;
            this.isManage = isManage;
            this.isShield = isShield;
        }
        /// <summary>
        /// Fills the descriptive fields but not IsManage or IsShield, which stay null.
        /// </summary>
        public BusinessDistrict(string id, string num, string name, string target, string descript,string username,string authentication)
        {
            this.id = id;
            this.num = num;
            this.name = name;
            this.target = target;
            this.descript = descript;
            this.username = username;
            this.authentication = authentication;
        }
        /// <summary>
        /// Leaves every field null so it can be filled through the property setters.
        /// </summary>
        public BusinessDistrict()
        {
 
        }
    }
}

using System.Xml.Serialization;

namespace Web.Config
{
    /// <summary>
    /// 积分与金币设置内容
    /// </summary>
    public class ScoreConfig
    {
        #region 变量定义
        /// <summary>
        /// A positive value adds points to the member and a negative one deducts them. Each delete
        /// value is the negative of its post value, so deleting a listing takes back exactly what
        /// posting it gave.
        /// </summary>
        private int postbuy = 100;        //发布求购
        private int deletebuy = -100;     //删除求购
        private int repostbuy = 100;      //刷新求购
        private int postsell = 10;        //发布供应
        private int deletesell = -10;     //删除供应
        private int repostsell = 10;      //刷新供应
        /// <summary>
        /// This is the only posting that costs points. Deleting the new listing refunds the same
        /// 500.
        /// </summary>
        private int postnew = -500;       //发布新供应
        private int deletenew = 500;       //删除新供应
        /// <summary>
        /// The verification, profile and phone bonuses below are all positive.
        /// </summary>
        private int ispassscore = 100;    //通过认证
        private int realnamescore = 100;  //实名认证
        private int perfectinfo = 100;    //基本信息完整
        private int bbspost = 20;       //论坛发文
        private int bbssignature = 150;   //财富签名 + 签名标示处理
        /// <summary>
        /// At 300, binding a phone is worth more than any single verification bonus.
        /// </summary>
        private int contactscore = 300;    //首次绑定电话
        /// <summary>
        /// At 2, adding a friend is the smallest reward here.
        /// </summary>
        private int addfriend = 2;         //添加好友
        #endregion

        #region 读取积分数值

        /// <summary>
        /// 发布求购积分
        /// </summary>
        public int PostBuy
        {
            // None of these properties has a setter, so the score values can only be changed here
            // in code, and every instance holds the same numbers.
            get { return postbuy; }
        }

        /// <summary>
        /// 删除求购积分
        /// </summary>
        public int DeleteBuy
        {
            get { return deletebuy; }
        }

        /// <summary>
        /// 刷新求购积分
        /// </summary>
        public int RepostBuy
        {
            get { return repostbuy; }
        }

        /// <summary>
        /// 发布供应积分
        /// </summary>
        public int PostSell
        {
            get { return postsell; }
        }

        /// <summary>
        /// 删除供应积分
        /// </summary>
        public int DeleteSell
        {
            get { return deletesell; }
        }

        /// <summary>
        /// 刷新供应积分
        /// </summary>
        public int RepostSell
        {
            get { return repostsell; }
        }

        /// <summary>
        /// 发布新供应扣分
        /// </summary>
        public int PostNew
        {
            get { return postnew; }
        }

        /// <summary>
        /// 删除新供应扣分
        /// </summary>
        public int DeleteNew
        {
            get { return deletenew; }
        }

        /// <summary>
        /// 通过认证积分
        /// </summary>
        public int IspassScore
        {
            get { return ispassscore; }
        }

        /// <summary>
        /// 实名认证积分
        /// </summary>
        public int RealnameScore
        {
            get { return realnamescore; }
        }

        /// <summary>
        /// 基本信息完整积分
        /// </summary>
        public int PerfectInfo
        {
            get { return perfectinfo; }
        }

        /// <summary>
        /// 论坛发布帖子积分
        /// </summary>
        public int BbsPost
        {
            get { return bbspost; }
        }

        /// <summary>
        /// 财富签名财富
        /// </summary>
        public int BbsSignature
        {
            get { return bbssignature; }
        }

        /// <summary>
        /// 绑定电话积分
        /// </summary>
        public int ContactScore
        {
            get { return contactscore; }
        }

        /// <summary>
        /// 添加好友积分
        /// </summary>
        public int AddFriend
        {
            get { return addfriend; }
        }
        #endregion
    }
}

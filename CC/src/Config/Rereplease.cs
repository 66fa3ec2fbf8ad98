using System;

namespace CC.Config
{
    /// <summary>
    /// State of the repost of sale and buy offers: counts, page sizes, the page being sent.
    /// </summary>
    public static class Rereplease
    {
        public static int Total;
        public static int Sale;
        public static int Buy;
        public static int SaleSize = 10;
        public static int BuySize = 10;
        public static int SalePage;
        public static int BuyPage;
        public static int SendSalePage;
        public static int SendBuyPage;
        public static string SaleId = "";
        public static bool IsSale;
        public static bool IsBuy;

        public static void Clear()
        {
            Total = Sale = Buy = SalePage = BuyPage = SendSalePage = SendBuyPage = 0;
            SaleId = "";
            IsSale = IsBuy = false;
        }
    }
}

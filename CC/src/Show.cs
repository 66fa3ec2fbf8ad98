namespace CC
{
    /// <summary>
    /// 登录状态中隐身和离线的编号 (DefaultLogin)
    /// </summary>
    public enum Show
    {
        StealthShow = 7,
        OfflineShow = 8
    }
}

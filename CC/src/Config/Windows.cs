using System;

namespace CC.Config
{
    /// <summary>
    /// Private window messages: show the window, move the repost progress bars.
    /// </summary>
    public static class Windows
    {
        public const int APP_WPARAM_ACTIVE = 10000;
        public const int SENDPROGRESS = 10001;
    }
}

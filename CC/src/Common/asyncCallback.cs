using System;
using System.Collections;

namespace CC.Common
{
    public class asyncCallback
    {
        public delegate void DeleteSendImg(string fileName, string userId, ArrayList images);

        /// <summary>
        /// Runs fn(fileNames, userId, images) on a pool thread, leaving the caller's thread free.
        /// </summary>
        public void SendImg(DeleteSendImg fn, string fileNames, ArrayList images, string userId)
        {
            fn.BeginInvoke(fileNames, userId, images, fn.EndInvoke, null);
        }
    }
}

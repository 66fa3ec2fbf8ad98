/*
 * Holds a paint-freeze counter and a method that, as shown, only rejects a null control with
 * ArgumentNullException.
 */
using System;
using System.Windows.Forms;

namespace CC.code
{
    /// <summary>
    /// 避免控件抖动的类
    /// </summary>
    class AvoidControlFlicker
    {
        private int _paintFrozen;

        public void FreezePainting(Control toFreezeControl, bool isToFreeze)
        {
            if (toFreezeControl == null)
                throw new ArgumentNullException("toFreezeControl");
        }

    }
}

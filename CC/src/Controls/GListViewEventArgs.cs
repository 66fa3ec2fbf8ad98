/*
 * Two event argument types that carry no data beyond EventArgs.
 */
using System;

namespace CC.Controls
{
    public class ItemEventArgs : EventArgs
    {
    }

    public class GListViewDrawItemEventArgs : EventArgs
    {
    }
}

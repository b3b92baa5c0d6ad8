/*
 * An empty event payload, raised when a results screen hands control back.
 */
using System;

namespace Spanish
{
    public class ReturnToGameArgs : EventArgs
    {
        public ReturnToGameArgs()
        { }
    }
}

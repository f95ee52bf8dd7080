/*
 * Event arguments carrying one exception, set at construction and exposed read-only through ex.
 */
using System;

namespace AIORecorder.Models
{
    public class clsErrorArgs : EventArgs
    {
        private readonly Exception _ex;
        public clsErrorArgs(Exception ex)
        {
            this._ex = ex;
        }
        public Exception ex
        {
            get { return this._ex; }
        }
    }
}

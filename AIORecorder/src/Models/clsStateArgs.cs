/*
 * Event arguments carrying a telephony call state, a phone number and an optional contact name,
 * all fixed at construction.
 */
using Android.Telephony;
using System;

namespace AIORecorder.Models
{
    public class clsStateArgs : EventArgs
    {
        readonly string strIncomingNumber;
        readonly string strContactName;
        /// <summary>
        /// Declared nullable, but the only constructor always assigns a value, so CallState is
        /// non-null for any instance built here.
        /// </summary>
        readonly CallState? callState;

        public clsStateArgs(CallState state, string strNo, string strCallerName = null)
        {
            this.callState = state;
            this.strIncomingNumber = strNo;
            // Stays null when the caller-name argument is omitted.
            this.strContactName = strCallerName;
        }

        public CallState? CallState
        {
            get { return this.callState; }
        }

        public string IncomingNumber
        {
            get { return this.strIncomingNumber; }
        }

        public string ContactName
        {
            get { return this.strContactName; }
        }
    }
}

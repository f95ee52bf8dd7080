using System;
using Android.Telephony;
using AIORecorder.Helpers;
using AIORecorder.Models;

namespace AIORecorder.Droid.Listner
{
    /// <summary>
    /// Hears the phone's call state. Each change is kept in CurrentState, with the caller's contact
    /// name when the number is in the contacts, and raised as OnMyCallStateChanged.
    /// </summary>
    public class clsPhoneStateListener : PhoneStateListener
    {
        public event EventHandler<clsStateArgs> OnMyCallStateChanged;

        public clsStateArgs CurrentState { get; private set; }

        public override void OnCallStateChanged(CallState state, string phoneNumber)
        {
            base.OnCallStateChanged(state, phoneNumber);
            CurrentState = new clsStateArgs(state, phoneNumber, clsFrequent.Get_Contact_Name_By_No(phoneNumber));
            OnMyCallStateChanged?.Invoke(this, CurrentState);
        }
    }
}

/*
 * Code-behind for the main recorder page, which turns call recording and screen (audio/video)
 * recording on and off and shows their state on two buttons. Each time the page appears it
 * re-registers MessagingCenter handlers for the two services' status messages and refreshes the
 * buttons shortly after. Each time it disappears it removes those handlers. A button click either
 * stops a running service or registers permission-result handlers and then tries to start the
 * service. Each of those handlers calls Start_Recording_Service again with the recording type
 * captured at click time. The back button may show a review prompt, and toolbar items are matched
 * by their displayed text.
 */
using System;
using Android.Content;
using AIORecorder.Helpers;
using AIORecorder.Enums;
using AIORecorder.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using System.Threading.Tasks;

namespace AIORecorder.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Created on the first confirmed rewarded-ad request and reused after that;
        /// ContentPage_Disappearing clears it, so the next request after the page reappears builds
        /// a new instance.
        /// </summary>
        private clsShowAds _objShowAds;
        /// <summary>
        /// Set when this page instance is constructed; OnBackButtonPressed compares against it so
        /// the review prompt is never offered within the first minute.
        /// </summary>
        private DateTime _initializedTime = DateTime.Now;
        
        public MainPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // Errors from InitializeComponent are reported as a toast with the stack trace
                // instead of propagating out of the constructor.
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// The finalizer removes any permission-result subscriptions still registered for this
        /// instance.
        /// </summary>
        ~MainPage()
        {
            Unsubscribe_Permission_Requests();
        }

        protected override bool OnBackButtonPressed()
        {
            // The review prompt is considered only when all four hold: review was deferred, at
            // least 3 app runs, at least 5 file plays, and a non-negative run-day count.
            if (clsSettings.APP_REVIEW_LATER && clsSettings.APP_RUN_COUNT >= 3 && clsSettings.FILE_PLAY_COUNT >= 5 && clsFrequent.Get_Run_Days() >= 0)
            {
                //Show 1 minutes after initialized time
                if ((DateTime.Now - _initializedTime).TotalMinutes >= 1)
                {
                    // The current clock second decides the prompt: at second 42 the prompt shows,
                    // at 43 the back press goes through normally.
                    if (DateTime.Now.Second % 3 == 0)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await clsGeneral.Message_Box_Await(AppInfo.Name, ResX.AppResource.MSgQnReviewNow, clsGeneral.MessageType.Question, clsGeneral.MessageButtons.YesNo, ResX.AppResource.Yes, ResX.AppResource.Later))
                            {
                                DependencyService.Get<Interfaces.clsICommon>().Rate_App();
                                // Only a Yes clears the flag; Later leaves it true, so the prompt
                                // can come back on a later back press.
                                clsSettings.APP_REVIEW_LATER = false;
                            }

                            // Whichever answer is chosen, the app then runs the base back handling
                            // and closes the main window.
                            base.OnBackButtonPressed();
                            Process.GetCurrentProcess().CloseMainWindow();
                        });
                        return true;
                    }
                }
            }
            // Returning false lets the default back navigation proceed.
            base.OnBackButtonPressed();
            return false;
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            try
            {
                // Handlers are removed before they are added, so repeated Appearing events do not
                // register the same message twice for this page.
                Unsubscribe_Call_Svc_Msgs();
                Unsubscribe_AV_Svc_Msgs();

                Subscribe_Call_Svc_Msgs();
                Subscribe_AV_Svc_Msgs();

                // The refresh runs after a 20 ms delay off the UI thread and is then marshalled
                // back with BeginInvokeOnMainThread, because Update_UI changes controls.
                Task.Run(async () =>
                {
                    try
                    {
                        await Task.Run(async () => { await Task.Delay(20); });

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                Update_UI();

                            }
                            catch (Exception ex)
                            {
                                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                });

            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }
        
        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            try
            {
                Unsubscribe_Call_Svc_Msgs();
                Unsubscribe_AV_Svc_Msgs();

                // Dropping the reference forces a fresh clsShowAds the next time a rewarded ad is
                // requested.
                _objShowAds = null;
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        private void btnCallRecord_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Toggle: a running call service is stopped. Otherwise stale permission handlers
                // are cleared and the request flow starts; the button text then changes through
                // the call service's started/stopped messages rather than here.
                if (clsFrequent.Is_Call_Service_Started())
                {
                    Unsubscribe_Permission_Requests();
                    clsFrequent.Stop_Call_Recorder_Service();
                }
                else
                {
                    Unsubscribe_Permission_Requests();
                    // Registers the result handlers and immediately makes a first start attempt.
                    Subscribe_Permission_Requests(RecordingType.CallRecorder);
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        private void btnAVSRecord_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (clsFrequent.Is_AVS_Service_Started())
                {
                    Unsubscribe_Permission_Requests();
                    clsFrequent.Stop_AV_Recorder_Service();
                }
                else
                {
                    Unsubscribe_Permission_Requests();
                    Subscribe_Permission_Requests(RecordingType.ScreenRecorder);
                }

                // The screen button is refreshed right after the click, in addition to refreshes
                // triggered by service messages.
                Update_UI();

            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Called before every subscription so handlers that captured an earlier RecordingType
        /// never stay registered alongside new ones.
        /// </summary>
        private void Unsubscribe_Permission_Requests()
        {
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_REQUEST_PERMISSION_RESULT);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_OVERLAY_PERMISSION);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_CALL_ACCESSIBILITY);
        }

        /// <summary>
        /// Every handler closes over enRecordingType, so a later result message resumes starting
        /// the service that was clicked.
        /// </summary>
        private void Subscribe_Permission_Requests(RecordingType enRecordingType)
        {
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_REQUEST_PERMISSION_RESULT, (msg, objs) =>
            {
                // The payload must hold a boxed int at index 0 and a string array at index 1; any
                // other shape throws inside the handler.
                int iRequestCode = (int)objs[0];
                string[] astrPermissions = (string[])objs[1];

                switch (msg)
                {
                    case "Success":
                        // A Success result with an empty permission array starts nothing.
                        if (astrPermissions.Length > 0)
                        {
                            Start_Recording_Service(enRecordingType);
                        }
                        break;
                    case "Denied":
                        break;
                    // On a permanent denial the user may open the app's system settings page;
                    // NewTask is required because the activity is started from the application
                    // context rather than from an activity.
                    case "DeniedAndDontAskAgain":
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await clsGeneral.Message_Box_Await(AppInfo.Name, ResX.AppResource.MsgDeniedAndDontAskAgain, clsGeneral.MessageType.Question, clsGeneral.MessageButtons.YesNo, ResX.AppResource.Yes, ResX.AppResource.No))
                            {
                                Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                                intent.SetFlags(ActivityFlags.NewTask);
                                Android.App.Application.Context.StartActivity(intent);
                            }
                        });
                        break;
                }
            });

            // An overlay result other than Cancelled rechecks screen-recording permission and
            // starts the service only if it is now granted.
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_OVERLAY_PERMISSION, (msg, objs) =>
            {
                switch (msg)
                {
                    case "Cancelled":
                        break;
                    default:
                        if (DependencyService.Get<Interfaces.clsICommon>().Check_Screen_Recording_Permissions())
                        {
                            Start_Recording_Service(enRecordingType);
                        }
                        break;
                }
            });

            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION, (msg, objs) =>
            {
                switch (msg)
                {
                    case "Cancelled":
                        break;
                    default:
                        break;
                }
            });

            // The accessibility result ignores the message text and relies only on a fresh
            // call-permission check.
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_CALL_ACCESSIBILITY, (msg, objs) =>
            {
                if (DependencyService.Get<Interfaces.clsICommon>().Check_Call_Recording_Permissions())
                {
                    Start_Recording_Service(enRecordingType);
                }
            });

            // When permissions are already in place, this first attempt starts the service without
            // waiting for any result message.
            Start_Recording_Service(enRecordingType);
        }

        private void Start_Recording_Service(RecordingType enRecordType)
        {
            Interfaces.clsICommon objCommon = DependencyService.Get<Interfaces.clsICommon>();

            if (enRecordType == RecordingType.CallRecorder)
            {
                // Nothing happens when the permission check fails; starting then depends on a
                // later result message.
                if (objCommon.Check_Call_Recording_Permissions())
                {
                    clsFrequent.Start_Call_Recorder_Service();
                }
            }
            else
            {
                bool blAudioGranted = objCommon.Check_Audio_Recording_Permissions();
                bool blVideoGranted = objCommon.Check_Video_Recording_Permissions();
                bool blScreenGranted = objCommon.Check_Screen_Recording_Permissions();

                // The media projection request is issued on every screen-recording attempt. The
                // screen flag was read before this request, so only a permission that already held
                // can start the service in this call.
                objCommon.Media_Projection_Permission_Request();

                if (blScreenGranted)
                {
                    clsFrequent.Start_AV_Recorder_Service();
                }
            }
        }
        
        private void Update_UI()
        {
            Interfaces.clsICommon objCommon = DependencyService.Get<Interfaces.clsICommon>();
            
            // The call button shows its stop state only when the service is running and the
            // accessibility service is active; a running service without accessibility still shows
            // Start.
            if (clsFrequent.Is_Call_Service_Started() && objCommon.Is_Accessibility_Service_Active())
            {
                btnCallRecord.Text = ResX.AppResource.StopCallRecord;
                btnCallRecord.ImageSource = "callselect96.png";
                // ScaleTo grows the active button to 1.1 over 250 ms; its task is not awaited, so
                // Update_UI returns before the animation ends.
                btnCallRecord.ScaleTo(1.1, 250);
            }
            else
            {
                btnCallRecord.Text = ResX.AppResource.StartCallRecord;
                btnCallRecord.ImageSource = "callbtnwhite96.png";
                btnCallRecord.ScaleTo(1, 250);
            }

            if (clsFrequent.Is_AVS_Service_Started())
            {
                btnAVSRecord.Text = ResX.AppResource.StopAVS;
                btnAVSRecord.ImageSource = "screenbtnselect96.png";
                btnAVSRecord.ScaleTo(1.1, 250);
            }
            else
            {
                btnAVSRecord.Text = ResX.AppResource.StartAVS;
                btnAVSRecord.ImageSource = "screenbtnwhite96.png";
                btnAVSRecord.ScaleTo(1, 250);
            }
        }
        
        /// <summary>
        /// The main page is expected to be a FlyoutPage; otherwise the as-cast yields null and the
        /// resulting exception is shown as a toast.
        /// </summary>
        private async void btnSettings_Clicked(object sender, EventArgs e)
        {
            try
            {
                //Settings clicked
                await (Application.Current.MainPage as FlyoutPage).Detail.Navigation.PushAsync(new SettingsPage());
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// STARTED and STOPPED toasts appear only when SHOW_INFO_MSGS is set, while errors are
        /// always shown; every handler refreshes the buttons first.
        /// </summary>
        public void Subscribe_Call_Svc_Msgs()
        {
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_CALL_SERVICE_STARTED, (msg, objs) =>
            {
                Update_UI();
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true, "");
            });

            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_CALL_SERVICE_STOPPED, (msg, objs) =>
            {
                Update_UI();
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true, "");
            });

            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_CALL_SERVICE_ERROR, (msg, objs) =>
            {
                Update_UI();
                clsFrequent.Toast_Message(msg, true, true, true, "");
            });
        }

        /// <summary>
        /// Mirrors Subscribe_Call_Svc_Msgs so Appearing and Disappearing keep exactly one set of
        /// call handlers.
        /// </summary>
        private void Unsubscribe_Call_Svc_Msgs()
        {
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_CALL_SERVICE_STARTED);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_CALL_SERVICE_STOPPED);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_CALL_SERVICE_ERROR);
        }

        /// <summary>
        /// Same pattern for the screen service, except STOPPED only refreshes the buttons and shows
        /// no toast.
        /// </summary>
        public void Subscribe_AV_Svc_Msgs()
        {
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_ERROR, (msg, objs) =>
            {
                Update_UI();
                clsFrequent.Toast_Message(msg, true, true, true, "");
            });
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_MESSAGE, (msg, objs) =>
            {
                Update_UI();
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true, "");
            });

            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_STARTED, (msg, objs) =>
            {
                Update_UI();
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true, "");
            });

            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_STOPPED, (msg, objs) =>
            {
                Update_UI();
            });
        }

        private void Unsubscribe_AV_Svc_Msgs()
        {
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_ERROR);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_MESSAGE);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_STARTED);
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_AVS_SERVICE_STOPPED);
        }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Items are matched by their visible text against localized resource strings, so
                // each toolbar item's Text must equal one of these strings in the current culture.
                if (sender is ToolbarItem)
                {
                    //Instance
                    ToolbarItem tbi = sender as ToolbarItem;

                    if (tbi.Text == ResX.AppResource.Files)
                    {
                        // The Files page opens only after the common permission check for
                        // RecordingType.None passes; otherwise the tap does nothing here.
                        if (DependencyService.Get<Interfaces.clsICommon>().Check_Common_Permissions(RecordingType.None))
                        {
                            await (Application.Current.MainPage as FlyoutPage).Detail.Navigation.PushAsync(new FilesPage());
                        }
                    }
                    else if (tbi.Text == ResX.AppResource.Settings)
                    {
                        //Settings
                        btnSettings_Clicked(sender, e);
                    }
                    else if (tbi.Text == ResX.AppResource.ShareApp)
                    {
                        //Share App
                        await Share.RequestAsync(clsResources.Current.ShareAppText + " " + clsResources.Current.PlayStoreUrl + "?id=" + AppInfo.PackageName);
                    }
                    else if (tbi.Text == ResX.AppResource.RateApp)
                    {
                        //Rate App
                        DependencyService.Get<Interfaces.clsICommon>().Rate_App();
                    }
                    else if (tbi.Text == ResX.AppResource.EmailSupport)
                    {
                        //Email support
                        clsFrequent.Send_Support_Email(clsFrequent.Get_Log_File_Path(false), clsFrequent.Get_Log_File_Path(true));
                    }
                    else if (tbi.Text == ResX.AppResource.LogFile)
                    {
                        //Show log file
                        await (Application.Current.MainPage as FlyoutPage).Detail.Navigation.PushAsync(new PrivacyPage(ResX.AppResource.LogFile));
                    }
                    else if (tbi.Text == ResX.AppResource.RewardedAd)
                    {
                        //Alert
                        string strText = string.Format(ResX.AppResource.MsgQnShowRewardedAd, clsFrequent.Get_Ads_Current_Credited_Time());
                        

                        // The question includes the currently credited ad time; the ad is shown
                        // only on Yes.
                        if (await clsGeneral.Message_Box_Await(AppInfo.Name, strText, clsGeneral.MessageType.Success, clsGeneral.MessageButtons.YesNo, ResX.AppResource.Yes, ResX.AppResource.No))
                        {
                            if (_objShowAds == null)
                            {
                                _objShowAds = new clsShowAds();
                            }

                            _objShowAds.Show_Rewarded_Ad();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }
    }
}

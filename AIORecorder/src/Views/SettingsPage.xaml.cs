/*
 * Settings screen that copies the controls on its call, audio, video, screen and general tabs into
 * the static Helpers.clsSettings values. Each of these tabs is loaded lazily the first time it
 * becomes current, and a per-tab flag records that. The Save handler writes back only the tabs
 * whose flag is set, so a tab never opened cannot overwrite stored settings with values the user
 * never saw. For each quality picker, Custom takes the individual codec, rate and format pickers,
 * while any other choice copies a clsQualityFns profile; the picker handler shows the individual
 * frames only for Custom. The current tab index is stored when the page disappears and restored on
 * the next visit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#nullable enable
namespace AIORecorder.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : TabbedPage
	{
		/// <summary>
		/// Maps a stored locale code to the name shown in the locale picker. The picker lists only
		/// the values, and saving maps the chosen name back to its key, so every display name must
		/// stay unique for that reverse lookup to find one code.
		/// </summary>
		private Dictionary<string, string> _languages = new Dictionary<string, string>
		{
		  { "en", "English" },
		  { "ar", "Arabic" },
		  { "bn", "Bengali" },
		  { "zh-CN", "Chinese" },
		  { "fr", "French" },
		  { "de", "German" },
		  { "hi", "Hindi" },
		  { "ml", "Malayalam" },
		  { "pt-BR", "Portuguese (Brazil)" },
		  { "pt-PT", "Portuguese (Portugal)" },
		  { "ru", "Russian" },
		  { "es", "Spanish" },
		  { "tr", "Turkish" }
		};

		/// <summary>
		/// One flag per tab, set when that tab's controls have been loaded; btnSave_Clicked
		/// persists exactly the tabs whose flag is true.
		/// </summary>
		private bool _blnCallSettingsLoaded, _blnAudioSettingsLoaded, _blnVideoSettingsLoaded, _blnScreenSettingsLoaded, _blnGeneralSettingsLoaded;
		/// <summary>
		/// Holds the ad helper created each time the page appears; it is dropped again when the
		/// page disappears.
		/// </summary>
		private Helpers.clsShowAds _objShowAds;

		public SettingsPage()
		{
			try
			{
				// The named controls and tab pages are only available after this call, so every
				// step below depends on it.
				InitializeComponent();

				// After InitializeComponent the first tab is already current, so assigning
				// Children[0] below may raise no page change; calling the handler directly makes
				// sure the first tab's loader still runs.
				if (Helpers.clsSettings.LAST_OPENED_SETTINGS_PAGE == 0)
					TabbedPage_CurrentPageChanged(null, null);

				// Restores the last tab. If the stored index is out of range, for example -1, the
				// indexer throws, the catch shows a toast, and the picker visibility calls below
				// are skipped.
				CurrentPage = Children[Helpers.clsSettings.LAST_OPENED_SETTINGS_PAGE];

				// Passing each picker as sender with null args runs the same visibility logic as a
				// user selection, so the Custom-only frames start out matching the stored choices.
				Picker_SelectedIndexChanged(pikrAudioRecordAudioEngine, null);
				Picker_SelectedIndexChanged(pikrCallRecordQuality, null);
				Picker_SelectedIndexChanged(pikrAudioRecordQuality, null);
				Picker_SelectedIndexChanged(pikrVideoRecordQuality, null);
				Picker_SelectedIndexChanged(pikrScreenRecordQuality, null);
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}
		}

		/// <summary>
		/// Fills a tab's controls the first time it becomes current. At most one branch runs per
		/// call, and each flag stops a later visit from reloading and discarding edits made on that
		/// tab. The call, video and screen branches only set their flag, so those tabs rely on
		/// whatever their controls already hold.
		/// </summary>
		private void TabbedPage_CurrentPageChanged(object? sender, EventArgs? e)
		{
			try
			{
				if (CurrentPage == cpCallSettings && !_blnCallSettingsLoaded)
				{
					_blnCallSettingsLoaded = true;
				}
				else if (CurrentPage == cpAudioSettings && !_blnAudioSettingsLoaded)
				{
					// The range control is seeded from the stored dB start and stop thresholds;
					// saving reads both ends back.
					rsAudioRecordDbRange.LowerValue = Helpers.clsSettings.AUDIO_RECORD_DB_THRESHOLD_START;
					rsAudioRecordDbRange.UpperValue = Helpers.clsSettings.AUDIO_RECORD_DB_THRESHOLD_STOP;

					_blnAudioSettingsLoaded = true;
				}
				else if (CurrentPage == cpVideoSettings && !_blnVideoSettingsLoaded)
				{
					_blnVideoSettingsLoaded = true;
				}
				else if (CurrentPage == cpScreenSettings && !_blnScreenSettingsLoaded)
				{
					_blnScreenSettingsLoaded = true;
				}
				else if (CurrentPage == cpGeneralSettings && !_blnGeneralSettingsLoaded)
				{
					pikrChooseLocale.ItemsSource = _languages.Values.ToList();
					// Finds the display name for the stored code, e.g. "pt-BR" gives "Portuguese
					// (Brazil)". An unknown code yields a default pair whose Value is null, which
					// leaves the picker with no selection.
					pikrChooseLocale.SelectedItem = _languages.FirstOrDefault(x => x.Key == Helpers.clsSettings.APP_LOCALE).Value;

					btnStoragePath.Text = Helpers.clsFrequent.Get_Data_Folder();
					// Assigning the stored alpha also drives Slider_ValueChanged, which updates
					// the preview image's opacity.
					slAVSTransparency.Value = Helpers.clsSettings.AVS_RECORD_BUTTON_ALPHA;

					_blnGeneralSettingsLoaded = true;
				}
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				// A new ad helper is created on every appearance, so the ad check runs each time
				// the page is shown.
				_objShowAds = new Helpers.clsShowAds();
				_objShowAds.Check_And_Show_Ad();
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			try
			{
				// Stores the current tab's position for the constructor to restore; IndexOf
				// returns -1 when the page is not found among Children.
				Helpers.clsSettings.LAST_OPENED_SETTINGS_PAGE = Children.IndexOf(CurrentPage);
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}

			_objShowAds = null;
		}

		/// <summary>
		/// Saves each loaded tab inside its own try block, so a failure in one tab does not stop
		/// the others. Values assigned before an exception stay written. intRequiredCount counts
		/// the tabs attempted and intCount the tabs that finished; e.g. with audio and general
		/// loaded and no audio profile found, 1 of 2 finish and the partial-save message is shown.
		/// </summary>
		private void btnSave_Clicked(object sender, EventArgs e)
		{
			int intCount = 0;
			int intRequiredCount = 0;
			Helpers.clsQualityFns objQF = new Helpers.clsQualityFns();

			if (_blnCallSettingsLoaded)
			{
				try
				{
					// Counted before any cast, so a tab that throws still counts as required and
					// turns the result into a partial save.
					intRequiredCount++;
					Helpers.clsSettings.CALL_RECORD_CONTACT_TYPE = (int)pikrCallRecordContactTypes.SelectedItem;
					Helpers.clsSettings.MAXIMIZE_CALL_VOLUME = swMaximizeCallVolume.IsToggled;
					Helpers.clsSettings.CALL_RECORD_AUDIO_SOURCE = (int)pikrCallRecordAudioSource.SelectedItem;

					Helpers.clsSettings.CALL_RECORD_QUALITY = (int)pikrCallRecordQuality.SelectedItem;

					// For Custom, the five audio details come from their own pickers; any other
					// quality copies them from the matching profile.
					if (Helpers.clsSettings.CALL_RECORD_QUALITY == (int)Enums.enAudioQuality.Custom)
					{
						Helpers.clsSettings.CALL_RECORD_AUDIO_CHANNEL = (int)pikrCallRecordAudioChannel.SelectedItem;
						Helpers.clsSettings.CALL_RECORD_AUDIO_BITRATE = (int)pikrCallRecordAudioBitRate.SelectedItem;
						Helpers.clsSettings.CALL_RECORD_AUDIO_SAMPLERATE = (int)pikrCallRecordAudioSampleRate.SelectedItem;
						Helpers.clsSettings.CALL_RECORD_FILE_FORMAT = (int)pikrCallRecordFileFormat.SelectedItem;
						Helpers.clsSettings.CALL_RECORD_AUDIO_CODEC = (int)pikrCallRecordAudioCodec.SelectedItem;
						intCount++;
					}
					else
					{
						Helpers.clsAudioQuality objAQ = objQF.Get_Audio_Quality_Info_From_Type((Enums.enAudioQuality)Helpers.clsSettings.CALL_RECORD_QUALITY);
						if (objAQ != null)
						{
							Helpers.clsSettings.CALL_RECORD_AUDIO_CHANNEL = (int)objAQ.audioChannels;
							Helpers.clsSettings.CALL_RECORD_AUDIO_BITRATE = (int)objAQ.audioBitRate;
							Helpers.clsSettings.CALL_RECORD_AUDIO_SAMPLERATE = (int)objAQ.audioSampleRate;
							Helpers.clsSettings.CALL_RECORD_FILE_FORMAT = (int)objAQ.fileFormat;
							Helpers.clsSettings.CALL_RECORD_AUDIO_CODEC = (int)objAQ.audioCodec;
							intCount++;

						}
						else
							Helpers.clsFrequent.Toast_Message(ResX.AppResource.MsgCouldntFindProf, true, false, true, "");
					}
				}
				catch (Exception ex)
				{
					Helpers.clsFrequent.Toast_Message(ResX.AppResource.CallSettings + ": " + ex.Message, true, true, true, ex.StackTrace);
				}
			}

			if (_blnAudioSettingsLoaded)
			{
				try
				{
					intRequiredCount++;
					Helpers.clsSettings.AUDIO_RECORD_RECORD_ENGINE = (int)pikrAudioRecordAudioEngine.SelectedItem;
					Helpers.clsSettings.AUDIO_RECORD_AUDIO_SOURCE = (int)pikrAudioRecordAudioSource.SelectedItem;
					Helpers.clsSettings.AUDIO_RECORD_MAX_DURATION = (int)pikrAudioRecordMaxDuration.SelectedItem;
					// The file-size picker items are long-based, and the setting is a long, so the
					// largest sizes (10 GB) keep their value.
					Helpers.clsSettings.AUDIO_RECORD_MAX_FILE_SIZE = (long)pikrAudioRecordMaxFileSize.SelectedItem;

					Helpers.clsSettings.AUDIO_RECORD_QUALITY = (int)pikrAudioRecordQuality.SelectedItem;

					// The casts drop the fractional part of the range ends, e.g. 42.7 is stored as
					// 42. Both thresholds are written before the quality branch, so they are kept
					// even when the profile lookup fails.
					Helpers.clsSettings.AUDIO_RECORD_DB_THRESHOLD_START = (int)rsAudioRecordDbRange.LowerValue;
					Helpers.clsSettings.AUDIO_RECORD_DB_THRESHOLD_STOP = (int)rsAudioRecordDbRange.UpperValue;

					// Same Custom or profile split as the call tab, writing the AUDIO_RECORD_*
					// settings instead.
					if (Helpers.clsSettings.AUDIO_RECORD_QUALITY == (int)Enums.enAudioQuality.Custom)
					{
						Helpers.clsSettings.AUDIO_RECORD_AUDIO_CHANNEL = (int)pikrAudioRecordAudioChannel.SelectedItem;
						Helpers.clsSettings.AUDIO_RECORD_AUDIO_BITRATE = (int)pikrAudioRecordAudioBitRate.SelectedItem;
						Helpers.clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE = (int)pikrAudioRecordAudioSampleRate.SelectedItem;
						Helpers.clsSettings.AUDIO_RECORD_FILE_FORMAT = (int)pikrAudioRecordFileFormat.SelectedItem;
						Helpers.clsSettings.AUDIO_RECORD_AUDIO_CODEC = (int)pikrAudioRecordAudioCodec.SelectedItem;
						intCount++;
					}
					else
					{
						Helpers.clsAudioQuality objAQ = objQF.Get_Audio_Quality_Info_From_Type((Enums.enAudioQuality)Helpers.clsSettings.AUDIO_RECORD_QUALITY);

						if (objAQ != null)
						{
							Helpers.clsSettings.AUDIO_RECORD_AUDIO_CHANNEL = (int)objAQ.audioChannels;
							Helpers.clsSettings.AUDIO_RECORD_FILE_FORMAT = (int)objAQ.fileFormat;
							Helpers.clsSettings.AUDIO_RECORD_AUDIO_CODEC = (int)objAQ.audioCodec;
							Helpers.clsSettings.AUDIO_RECORD_AUDIO_BITRATE = (int)objAQ.audioBitRate;
							Helpers.clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE = (int)objAQ.audioSampleRate;
							intCount++;
						}
						else
							Helpers.clsFrequent.Toast_Message(ResX.AppResource.MsgCouldntFindProf, true, true, true, "");
					}
				}
				catch (Exception ex)
				{
					Helpers.clsFrequent.Toast_Message(ResX.AppResource.AudioSettings + ": " + ex.Message, true, true, true, ex.StackTrace);
				}
			}

			if (_blnVideoSettingsLoaded)
			{
				try
				{
					intRequiredCount++;
					Helpers.clsSettings.VIDEO_RECORD_CAMERA = (int)pikrVideoRecordCamera.SelectedItem;
					Helpers.clsSettings.VIDEO_RECORD_SHOW_PREVIEW = swVideoRecordShowPreview.IsToggled;
					Helpers.clsSettings.VIDEO_RECORD_RECORD_AUDIO = swVideoRecordAudio.IsToggled;
					Helpers.clsSettings.VIDEO_RECORD_AUDIO_SOURCE = (int)pikrVideoAudioSource.SelectedItem;
					Helpers.clsSettings.VIDEO_RECORD_MAX_DURATION = (int)pikrVideoRecordMaxDuration.SelectedItem;
					Helpers.clsSettings.VIDEO_RECORD_MAX_FILE_SIZE = (long)pikrVideoRecordMaxFileSize.SelectedItem;
					Helpers.clsSettings.VIDEO_RECORD_QUALITY = (int)pikrVideoRecordQuality.SelectedItem;

					// Video uses its own quality enum and a camera profile that also carries the
					// video codec, bit rate, frame rate and resolution.
					if (Helpers.clsSettings.VIDEO_RECORD_QUALITY == (int)Enums.enVideoRecordQuality.Custom)
					{
						Helpers.clsSettings.VIDEO_RECORD_AUDIO_CHANNEL = (int)pikrVideoAudioChannel.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_FILE_FORMAT = (int)pikrVideoFileFormat.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_AUDIO_CODEC = (int)pikrVideoAudioCodec.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_VIDEO_CODEC = (int)pikrVideoVideoCodec.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_AUDIO_BITRATE = (int)pikrVideoAudioBitRate.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_AUDIO_SAMPLERATE = (int)pikrVideoAudioSampleRate.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_VIDEO_BITRATE = (int)pikrVideoVideoBitRate.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_VIDEO_FRAMERATE = (int)pikrVideoVideoFrameRate.SelectedItem;
						Helpers.clsSettings.VIDEO_RECORD_RESOLUTION = (int)pikrVideoRecordResolution.SelectedItem;
						intCount++;
					}
					else
					{
						// A preset video quality fills all nine detail settings from the camera
						// profile, keeping them consistent with that preset.
						Helpers.clsAVQuality objCV = objQF.Get_Camera_Record_Quality_Info_From_Type((Enums.enVideoRecordQuality)Helpers.clsSettings.VIDEO_RECORD_QUALITY);
						if (objCV != null)
						{
							Helpers.clsSettings.VIDEO_RECORD_FILE_FORMAT = (int)objCV.fileFormat;
							Helpers.clsSettings.VIDEO_RECORD_AUDIO_CODEC = (int)objCV.audioCodec;
							Helpers.clsSettings.VIDEO_RECORD_AUDIO_CHANNEL = (int)objCV.audioChannels;
							Helpers.clsSettings.VIDEO_RECORD_AUDIO_BITRATE = (int)objCV.audioBitRate;
							Helpers.clsSettings.VIDEO_RECORD_AUDIO_SAMPLERATE = (int)objCV.audioSampleRate;
							Helpers.clsSettings.VIDEO_RECORD_VIDEO_CODEC = (int)objCV.videoCodec;
							Helpers.clsSettings.VIDEO_RECORD_VIDEO_BITRATE = (int)objCV.videoBitRate;
							Helpers.clsSettings.VIDEO_RECORD_VIDEO_FRAMERATE = (int)objCV.videoFrameRate;
							Helpers.clsSettings.VIDEO_RECORD_RESOLUTION = (int)objCV.cameraResolution;
							intCount++;
						}
						else
							Helpers.clsFrequent.Toast_Message(ResX.AppResource.MsgCouldntFindProf, true, true, true, "");
					}
				}
				catch (Exception ex)
				{
					Helpers.clsFrequent.Toast_Message(ResX.AppResource.VideoSettings + ": " + ex.Message, true, true, true, ex.StackTrace);
				}
			}

			if (_blnScreenSettingsLoaded)
			{
				try
				{
					intRequiredCount++;
					Helpers.clsSettings.SCREEN_RECORD_START_SECONDS = (int)pikrDelaySeconds.SelectedItem;
					Helpers.clsSettings.SCREEN_RECORD_PREVIEW_CAMERA = (int)pikrScreenRecordPreviewCamera.SelectedItem;
					Helpers.clsSettings.SCREEN_RECORD_RECORD_AUDIO = swScreenRecordRecordAudio.IsToggled;
					Helpers.clsSettings.SCREEN_RECORD_AUDIO_SOURCE = (int)pikrScreenAudioSource.SelectedItem;
					Helpers.clsSettings.SCREEN_RECORD_MAX_DURATION = (int)pikrScreenRecordMaxDuration.SelectedItem;
					Helpers.clsSettings.SCREEN_RECORD_MAX_FILE_SIZE = (long)pikrScreenRecordMaxFileSize.SelectedItem;
					Helpers.clsSettings.SCREEN_RECORD_ORIENTATION_HINT = (int)pikrScreenOrientation.SelectedItem;

					Helpers.clsSettings.SCREEN_RECORD_QUALITY = (int)pikrScreenRecordQuality.SelectedItem;

					// Screen recording adds display density to the detail settings set either from
					// pickers or from the screen profile.
					if (Helpers.clsSettings.SCREEN_RECORD_QUALITY == (int)Enums.enScreenRecordQuality.Custom)
					{
						Helpers.clsSettings.SCREEN_RECORD_DISPLAY_DENSITY_V1 = (int)pikrScreenDisplayDensity.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_AUDIO_CHANNEL = (int)pikrScreenAudioChannel.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_FILE_FORMAT = (int)pikrScreenFileFormat.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_AUDIO_CODEC = (int)pikrScreenAudioCodec.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_VIDEO_CODEC = (int)pikrScreenVideoCodec.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_AUDIO_BITRATE = (int)pikrScreenAudioBitRate.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_AUDIO_SAMPLERATE = (int)pikrScreenAudioSampleRate.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_VIDEO_BITRATE = (int)pikrScreenVideoBitRate.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_VIDEO_FRAMERATE = (int)pikrScreenVideoFrameRate.SelectedItem;
						Helpers.clsSettings.SCREEN_RECORD_RESOLUTION = (int)pikrScreenRecordResolution.SelectedItem;
						intCount++;
					}
					else
					{
						Helpers.clsAVQuality objSQ = objQF.Get_Screen_Record_Quality_Info_From_Type((Enums.enScreenRecordQuality)Helpers.clsSettings.SCREEN_RECORD_QUALITY);
						if (objSQ != null)
						{
							Helpers.clsSettings.SCREEN_RECORD_DISPLAY_DENSITY_V1 = (int)objSQ.DisplayDensity;
							Helpers.clsSettings.SCREEN_RECORD_AUDIO_CHANNEL = (int)objSQ.audioChannels;
							Helpers.clsSettings.SCREEN_RECORD_FILE_FORMAT = (int)objSQ.fileFormat;
							Helpers.clsSettings.SCREEN_RECORD_AUDIO_CODEC = (int)objSQ.audioCodec;
							Helpers.clsSettings.SCREEN_RECORD_VIDEO_CODEC = (int)objSQ.videoCodec;
							Helpers.clsSettings.SCREEN_RECORD_AUDIO_BITRATE = (int)objSQ.audioBitRate;
							Helpers.clsSettings.SCREEN_RECORD_AUDIO_SAMPLERATE = (int)objSQ.audioSampleRate;
							Helpers.clsSettings.SCREEN_RECORD_VIDEO_BITRATE = (int)objSQ.videoBitRate;
							Helpers.clsSettings.SCREEN_RECORD_VIDEO_FRAMERATE = (int)objSQ.videoFrameRate;
							Helpers.clsSettings.SCREEN_RECORD_RESOLUTION = (int)objSQ.screenResolution;
							intCount++;
						}
						else
							Helpers.clsFrequent.Toast_Message(ResX.AppResource.MsgCouldntFindProf, true, true, true, "");
					}
				}
				catch (Exception ex)
				{
					Helpers.clsFrequent.Toast_Message(ResX.AppResource.ScreenSettings + ": " + ex.Message, true, true, true, ex.StackTrace);
				}
			}

			if (_blnGeneralSettingsLoaded)
			{
				try
				{
					intRequiredCount++;
					// Maps the chosen display name back to its code. A null selection throws here
					// and is reported under the general settings label; a name not in the table
					// stores a null code.
					Helpers.clsSettings.APP_LOCALE = _languages.FirstOrDefault(x => x.Value == pikrChooseLocale.SelectedItem.ToString()).Key;

					Helpers.clsSettings.SHOW_NOTIFICATIONS = swShowNotifications.IsToggled;
					Helpers.clsSettings.SHOW_INFO_MSGS = swShowInfoMsgs.IsToggled;
					Helpers.clsSettings.AVS_SHOW_RECORD_TIMER = swShowRecordTimer.IsToggled;
					// The slider value is truncated to a whole alpha, e.g. 200.6 is stored as 200.
					Helpers.clsSettings.AVS_RECORD_BUTTON_ALPHA = (int)slAVSTransparency.Value;

					// Runs after the alpha setting is written, through the platform implementation
					// that DependencyService resolves for clsICommon.
					DependencyService.Get<Interfaces.clsICommon>().Set_Record_Image_Alpha();
					intCount++;
				}
				catch (Exception ex)
				{
					Helpers.clsFrequent.Toast_Message(ResX.AppResource.GeneralSettings + ": " + ex.Message, true, true, true, ex.StackTrace);
				}
			}

			// When every attempted tab finished, the counts match and the success message is
			// shown; any lookup miss or exception leaves intCount smaller.
			if (intCount == intRequiredCount)
				Helpers.clsFrequent.Toast_Message(ResX.AppResource.MsgSuccessfullySaved, true, true, true, "");
			else
				Helpers.clsFrequent.Toast_Message(ResX.AppResource.MsgPartiallySaved, true, true, true, "");
		}

		/// <summary>
		/// Opens a system settings screen for the three permission buttons, or the data folder for
		/// the storage button. strAction is set only by the three intent branches, and the activity
		/// is started only when it is non-empty.
		/// </summary>
		private void Button_Clicked(object sender, EventArgs e)
		{
			string strAction = string.Empty;
			Android.Content.Intent? settingsIntent = null;
			try
			{
				Button? btn = sender as Button;

				if (btn == btnSettingsPage)
				{
					strAction = Android.Provider.Settings.ActionApplicationDetailsSettings;
					// The "package:" URI points the app-details screen at this app's own package.
					settingsIntent = new Android.Content.Intent(strAction, Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
					// The activity is started from the application context rather than an
					// activity, and Android requires the new-task flag in that case.
					settingsIntent.SetFlags(Android.Content.ActivityFlags.NewTask);
				}
				else if (btn == btnOverlaySettings)
				{
					strAction = Android.Provider.Settings.ActionManageOverlayPermission;
					settingsIntent = new Android.Content.Intent(strAction, Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
					settingsIntent.SetFlags(Android.Content.ActivityFlags.NewTask);
				}
				else if (btn == btnAccessibilitySettings)
				{
					strAction = Android.Provider.Settings.ActionAccessibilitySettings;
					// The accessibility screen is system-wide, so this intent carries no package
					// URI.
					settingsIntent = new Android.Content.Intent(Android.Provider.Settings.ActionAccessibilitySettings);
					settingsIntent.SetFlags(Android.Content.ActivityFlags.NewTask);
				}
				else if (btn == btnStoragePath)
				{
					// Opens the folder directly and leaves strAction empty, so no intent is
					// started below.
					Helpers.clsFrequent.Open_Folder(Helpers.clsFrequent.Get_Data_Folder());
				}

				if (!string.IsNullOrEmpty(strAction))
					Android.App.Application.Context.StartActivity(settingsIntent);
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}
		}

		/// <summary>
		/// Shows or hides the detail frames for a quality picker. It is called both from user
		/// selections and, with null args, from the constructor. The audio engine and audio quality
		/// pickers each depend on the other's value, so both branches recompute the file-format
		/// frame from the two selections.
		/// </summary>
		private void Picker_SelectedIndexChanged(object? sender, EventArgs? e)
		{
			try
			{
				if (sender == pikrAudioRecordAudioEngine)
				{
					bool blnIsAudioRecorder = pikrAudioRecordAudioEngine.SelectedItem == Enums.AudioRecordingEngine.AudioRecorder;
					fraAudioRecordDbRange.IsVisible = blnIsAudioRecorder;
					// The dB range frame appears only for the AudioRecorder engine, and the
					// file-format frame appears only for Custom quality with the other engine.
					fraAudioRecordFileFormat.IsVisible = !blnIsAudioRecorder && pikrAudioRecordQuality.SelectedItem == Enums.enAudioQuality.Custom;
				}
				else if (sender == pikrCallRecordQuality)
				{
					fraCallRecordFileFormat.IsVisible = fraCallRecordAudioCodec.IsVisible = fraCallRecordAudioSampleRate.IsVisible =
					fraCallRecordAudioChannel.IsVisible = fraCallRecordAudioBitRate.IsVisible = pikrCallRecordQuality.SelectedItem == Enums.enAudioQuality.Custom;
				}
				else if (sender == pikrAudioRecordQuality)
				{
					bool blnCustom = pikrAudioRecordQuality.SelectedItem == Enums.enAudioQuality.Custom;
					fraAudioRecordAudioBitRate.IsVisible = fraAudioRecordAudioChannel.IsVisible =
					fraAudioRecordAudioCodec.IsVisible = fraAudioRecordAudioSampleRate.IsVisible = blnCustom;
					// Mirrors the engine branch: the file format is shown only when quality is
					// Custom and MediaRecorder is the engine.
					fraAudioRecordFileFormat.IsVisible = blnCustom && pikrAudioRecordAudioEngine.SelectedItem == Enums.AudioRecordingEngine.MediaRecorder;
				}
				else if (sender == pikrVideoRecordQuality)
				{
					// All nine video detail frames share one visibility, shown only when the video
					// quality is Custom.
					fraVideoAudioBitRate.IsVisible = fraVideoAudioChannel.IsVisible = fraVideoAudioCodec.IsVisible =
					fraVideoAudioSampleRate.IsVisible = fraVideoFileFormat.IsVisible = fraVideoVideoBitRate.IsVisible =
					fraVideoVideoCodec.IsVisible = fraVideoVideoFrameRate.IsVisible = fraVideoRecordResolution.IsVisible =
					pikrVideoRecordQuality.SelectedItem == Enums.enVideoRecordQuality.Custom;
				}
				else if (sender == pikrScreenRecordQuality)
				{
					// The ten screen detail frames, including display density, are shown together
					// only for Custom screen quality.
					fraScreenAudioBitRate.IsVisible = fraScreenAudioChannel.IsVisible = fraScreenAudioCodec.IsVisible =
					fraScreenRecordResolution.IsVisible = fraScreenDisplayDensity.IsVisible = fraScreenAudioSampleRate.IsVisible =
					fraScreenFileFormat.IsVisible = fraScreenVideoBitRate.IsVisible = fraScreenVideoCodec.IsVisible = fraScreenVideoFrameRate.IsVisible =
					pikrScreenRecordQuality.SelectedItem == Enums.enScreenRecordQuality.Custom;
				}
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}
		}

		/// <summary>
		/// Keeps the preview image in step with the transparency slider. Other sliders that share
		/// this handler are ignored.
		/// </summary>
		private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
		{
			try
			{
				Slider? sl = sender as Slider;
				if (sl == slAVSTransparency)
				{
					// Dividing by 255 turns the alpha into an opacity between 0 and 1; e.g. 128
					// gives about 0.50 and 255 gives full opacity.
					imgAVSTransparency.Opacity = slAVSTransparency.Value / 255;
				}
			}
			catch (Exception ex)
			{
				Helpers.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
			}
		}
	}
}

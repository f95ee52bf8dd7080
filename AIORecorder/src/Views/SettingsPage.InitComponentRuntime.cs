/*
 * Loads this tabbed settings page's layout from its XAML, then binds each named element to a field
 * of the same name so the rest of the class can read and set the controls. The page holds five
 * content pages: call, audio, video, screen and general settings. Most settings come as a Frame
 * followed by its input control, usually an EnumPicker over one enum type, with Switches for
 * on/off options. Loading must happen before any lookup, because the names exist only once the
 * XAML has built the tree. All warnings are switched off for the whole file.
 */
#pragma warning disable
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
namespace AIORecorder.Views
{
	public partial class SettingsPage : global::Xamarin.Forms.TabbedPage
	{
		/// <summary>
		/// Works in one pass: parse the XAML for SettingsPage into this instance, then resolve
		/// every name from top to bottom. Each lookup string must match the x:Name in the XAML
		/// exactly. FindByName&lt;T&gt; casts whatever it finds, so a missing name leaves the field
		/// null, while a name bound to a different control type throws instead.
		/// </summary>
		void __InitComponentRuntime()
		{
			// Builds the whole element tree and registers its x:Name entries in the page's name
			// scope. Every FindByName below depends on this having run first; without it, each
			// lookup would find nothing.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::AIORecorder.Views.SettingsPage));
			// Toolbar item on the tabbed page itself, looked up before any of the tabs.
			tbiSave = this.FindByName<global::Xamarin.Forms.ToolbarItem>("tbiSave");
			// First tab. From here on, each setting is looked up as a pair: first the Frame named
			// fra…, then the control that carries the value.
			cpCallSettings = this.FindByName<global::Xamarin.Forms.ContentPage>("cpCallSettings");
			fraCallRecordContactTypes = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordContactTypes");
			// EnumPicker is generic over the enum it lists, so the type argument fixes which
			// values this picker can hold. enRecordContactTypes is used by no other picker on the
			// page.
			pikrCallRecordContactTypes = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enRecordContactTypes>>("pikrCallRecordContactTypes");
			fraMaximizeCallVolume = this.FindByName<global::Xamarin.Forms.Frame>("fraMaximizeCallVolume");
			// The only Switch on the call tab; every other call setting is an EnumPicker.
			swMaximizeCallVolume = this.FindByName<global::Xamarin.Forms.Switch>("swMaximizeCallVolume");
			fraCallRecordAudioSource = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordAudioSource");
			// The call, video and screen audio sources share enAudioSource, while the audio tab
			// uses enAudioSourceAudio, so its choices come from a separate enum.
			pikrCallRecordAudioSource = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSource>>("pikrCallRecordAudioSource");
			fraCallRecordQuality = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordQuality");
			// enAudioQuality is shared by the call and audio tabs, while the video and screen tabs
			// each use their own quality enum.
			pikrCallRecordQuality = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioQuality>>("pikrCallRecordQuality");
			fraCallRecordAudioChannel = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordAudioChannel");
			// Channel, file format, audio codec, audio bit rate and sample rate recur on the
			// audio, video and screen tabs with the same enum types. Each tab looks up its own
			// picker under a tab-specific name.
			pikrCallRecordAudioChannel = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioChannels>>("pikrCallRecordAudioChannel");
			fraCallRecordFileFormat = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordFileFormat");
			pikrCallRecordFileFormat = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enFileFormat>>("pikrCallRecordFileFormat");
			fraCallRecordAudioCodec = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordAudioCodec");
			pikrCallRecordAudioCodec = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioCodec>>("pikrCallRecordAudioCodec");
			fraCallRecordAudioBitRate = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordAudioBitRate");
			pikrCallRecordAudioBitRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioBitRate>>("pikrCallRecordAudioBitRate");
			fraCallRecordAudioSampleRate = this.FindByName<global::Xamarin.Forms.Frame>("fraCallRecordAudioSampleRate");
			pikrCallRecordAudioSampleRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSampleRate>>("pikrCallRecordAudioSampleRate");
			// Second tab. Its audio-engine picker over AudioRecordingEngine comes first and has no
			// counterpart on the other tabs.
			cpAudioSettings = this.FindByName<global::Xamarin.Forms.ContentPage>("cpAudioSettings");
			fraAudioRecordAudioEngine = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordAudioEngine");
			pikrAudioRecordAudioEngine = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.AudioRecordingEngine>>("pikrAudioRecordAudioEngine");
			fraAudioRecordAudioSource = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordAudioSource");
			pikrAudioRecordAudioSource = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSourceAudio>>("pikrAudioRecordAudioSource");
			fraAudioRecordDbRange = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordDbRange");
			// The only setting backed by a Xamarin.CommunityToolkit RangeSlider, which holds a
			// lower and an upper value rather than a single one.
			rsAudioRecordDbRange = this.FindByName<global::Xamarin.CommunityToolkit.UI.Views.RangeSlider>("rsAudioRecordDbRange");
			fraAudioRecordMaxDuration = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordMaxDuration");
			// Max duration and max file size appear here and again on the video and screen tabs,
			// always with enMaxDuration and enMaxFileSize.
			pikrAudioRecordMaxDuration = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enMaxDuration>>("pikrAudioRecordMaxDuration");
			fraAudioRecordMaxFileSize = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordMaxFileSize");
			pikrAudioRecordMaxFileSize = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enMaxFileSize>>("pikrAudioRecordMaxFileSize");
			fraAudioRecordQuality = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordQuality");
			pikrAudioRecordQuality = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioQuality>>("pikrAudioRecordQuality");
			fraAudioRecordAudioChannel = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordAudioChannel");
			pikrAudioRecordAudioChannel = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioChannels>>("pikrAudioRecordAudioChannel");
			fraAudioRecordFileFormat = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordFileFormat");
			pikrAudioRecordFileFormat = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enFileFormat>>("pikrAudioRecordFileFormat");
			fraAudioRecordAudioCodec = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordAudioCodec");
			pikrAudioRecordAudioCodec = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioCodec>>("pikrAudioRecordAudioCodec");
			fraAudioRecordAudioBitRate = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordAudioBitRate");
			pikrAudioRecordAudioBitRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioBitRate>>("pikrAudioRecordAudioBitRate");
			fraAudioRecordAudioSampleRate = this.FindByName<global::Xamarin.Forms.Frame>("fraAudioRecordAudioSampleRate");
			pikrAudioRecordAudioSampleRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSampleRate>>("pikrAudioRecordAudioSampleRate");
			// Third tab. The camera choice comes from the CameraFacing enum, followed by two
			// Switches: one for the preview and one for recording audio.
			cpVideoSettings = this.FindByName<global::Xamarin.Forms.ContentPage>("cpVideoSettings");
			fraVideoRecordCamera = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordCamera");
			pikrVideoRecordCamera = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.CameraFacing>>("pikrVideoRecordCamera");
			fraVideoRecordShowPreview = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordShowPreview");
			swVideoRecordShowPreview = this.FindByName<global::Xamarin.Forms.Switch>("swVideoRecordShowPreview");
			fraVideoRecordAudio = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordAudio");
			swVideoRecordAudio = this.FindByName<global::Xamarin.Forms.Switch>("swVideoRecordAudio");
			fraVideoAudioSource = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoAudioSource");
			// The video tab's audio names drop the Record part, as in fraVideoAudioSource, unlike
			// fraVideoRecordAudio above. Both the field and the string must be kept exactly as
			// written to match the XAML.
			pikrVideoAudioSource = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSource>>("pikrVideoAudioSource");
			fraVideoRecordMaxDuration = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordMaxDuration");
			pikrVideoRecordMaxDuration = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enMaxDuration>>("pikrVideoRecordMaxDuration");
			fraVideoRecordMaxFileSize = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordMaxFileSize");
			pikrVideoRecordMaxFileSize = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enMaxFileSize>>("pikrVideoRecordMaxFileSize");
			fraVideoRecordQuality = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordQuality");
			pikrVideoRecordQuality = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoRecordQuality>>("pikrVideoRecordQuality");
			fraVideoRecordResolution = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoRecordResolution");
			// Resolution uses enCameraResolutions here, but enScreenRecordResolutions on the
			// screen tab.
			pikrVideoRecordResolution = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enCameraResolutions>>("pikrVideoRecordResolution");
			fraVideoAudioChannel = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoAudioChannel");
			pikrVideoAudioChannel = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioChannels>>("pikrVideoAudioChannel");
			fraVideoFileFormat = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoFileFormat");
			pikrVideoFileFormat = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enFileFormat>>("pikrVideoFileFormat");
			fraVideoAudioCodec = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoAudioCodec");
			pikrVideoAudioCodec = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioCodec>>("pikrVideoAudioCodec");
			fraVideoVideoCodec = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoVideoCodec");
			// Video codec, video bit rate and frame rate appear only on the video and screen tabs,
			// with the same enum types on both.
			pikrVideoVideoCodec = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoCodec>>("pikrVideoVideoCodec");
			fraVideoAudioBitRate = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoAudioBitRate");
			pikrVideoAudioBitRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioBitRate>>("pikrVideoAudioBitRate");
			fraVideoAudioSampleRate = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoAudioSampleRate");
			pikrVideoAudioSampleRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSampleRate>>("pikrVideoAudioSampleRate");
			fraVideoVideoBitRate = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoVideoBitRate");
			pikrVideoVideoBitRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoBitRate>>("pikrVideoVideoBitRate");
			fraVideoVideoFrameRate = this.FindByName<global::Xamarin.Forms.Frame>("fraVideoVideoFrameRate");
			pikrVideoVideoFrameRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoFrameRate>>("pikrVideoVideoFrameRate");
			// Fourth tab. It starts with a delay picker over DelaySeconds and a preview-camera
			// picker over PreviewCamera, neither of which appears on any other tab.
			cpScreenSettings = this.FindByName<global::Xamarin.Forms.ContentPage>("cpScreenSettings");
			fraDelaySeconds = this.FindByName<global::Xamarin.Forms.Frame>("fraDelaySeconds");
			pikrDelaySeconds = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.DelaySeconds>>("pikrDelaySeconds");
			fraScreenRecordPreviewCamera = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenRecordPreviewCamera");
			pikrScreenRecordPreviewCamera = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.PreviewCamera>>("pikrScreenRecordPreviewCamera");
			fraScreenRecordAudio = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenRecordAudio");
			// The Switch is named swScreenRecordRecordAudio while its Frame is
			// fraScreenRecordAudio. The field and the lookup string agree, so both spellings must
			// stay as they are to match the XAML.
			swScreenRecordRecordAudio = this.FindByName<global::Xamarin.Forms.Switch>("swScreenRecordRecordAudio");
			fraScreenAudioSource = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenAudioSource");
			pikrScreenAudioSource = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSource>>("pikrScreenAudioSource");
			fraScreenRecordMaxDuration = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenRecordMaxDuration");
			pikrScreenRecordMaxDuration = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enMaxDuration>>("pikrScreenRecordMaxDuration");
			fraScreenRecordMaxFileSize = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenRecordMaxFileSize");
			pikrScreenRecordMaxFileSize = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enMaxFileSize>>("pikrScreenRecordMaxFileSize");
			fraScreenOrientation = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenOrientation");
			// Orientation and display density are settings found only on the screen tab, backed by
			// enOrientationHint and enDisplayDensity.
			pikrScreenOrientation = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enOrientationHint>>("pikrScreenOrientation");
			fraScreenRecordQuality = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenRecordQuality");
			pikrScreenRecordQuality = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enScreenRecordQuality>>("pikrScreenRecordQuality");
			fraScreenRecordResolution = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenRecordResolution");
			pikrScreenRecordResolution = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enScreenRecordResolutions>>("pikrScreenRecordResolution");
			fraScreenDisplayDensity = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenDisplayDensity");
			pikrScreenDisplayDensity = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enDisplayDensity>>("pikrScreenDisplayDensity");
			fraScreenAudioChannel = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenAudioChannel");
			pikrScreenAudioChannel = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioChannels>>("pikrScreenAudioChannel");
			fraScreenFileFormat = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenFileFormat");
			pikrScreenFileFormat = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enFileFormat>>("pikrScreenFileFormat");
			fraScreenAudioCodec = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenAudioCodec");
			pikrScreenAudioCodec = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioCodec>>("pikrScreenAudioCodec");
			fraScreenVideoCodec = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenVideoCodec");
			pikrScreenVideoCodec = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoCodec>>("pikrScreenVideoCodec");
			fraScreenAudioBitRate = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenAudioBitRate");
			pikrScreenAudioBitRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioBitRate>>("pikrScreenAudioBitRate");
			fraScreenAudioSampleRate = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenAudioSampleRate");
			pikrScreenAudioSampleRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enAudioSampleRate>>("pikrScreenAudioSampleRate");
			fraScreenVideoBitRate = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenVideoBitRate");
			pikrScreenVideoBitRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoBitRate>>("pikrScreenVideoBitRate");
			fraScreenVideoFrameRate = this.FindByName<global::Xamarin.Forms.Frame>("fraScreenVideoFrameRate");
			pikrScreenVideoFrameRate = this.FindByName<global::AIORecorder.Controls.EnumPicker<global::AIORecorder.Enums.enVideoFrameRate>>("pikrScreenVideoFrameRate");
			// Last tab. Besides Switches, it mixes in an Image, a Slider, a plain Picker and
			// Buttons, unlike the other tabs.
			cpGeneralSettings = this.FindByName<global::Xamarin.Forms.ContentPage>("cpGeneralSettings");
			fraShowNotifications = this.FindByName<global::Xamarin.Forms.Frame>("fraShowNotifications");
			// Three Switches come first: notifications, info messages and the record timer.
			swShowNotifications = this.FindByName<global::Xamarin.Forms.Switch>("swShowNotifications");
			fraShowInfoMsgs = this.FindByName<global::Xamarin.Forms.Frame>("fraShowInfoMsgs");
			swShowInfoMsgs = this.FindByName<global::Xamarin.Forms.Switch>("swShowInfoMsgs");
			fraShowRecordTimer = this.FindByName<global::Xamarin.Forms.Frame>("fraShowRecordTimer");
			swShowRecordTimer = this.FindByName<global::Xamarin.Forms.Switch>("swShowRecordTimer");
			fraAVSTransparency = this.FindByName<global::Xamarin.Forms.Frame>("fraAVSTransparency");
			// This Frame is followed by two controls, an Image and then a Slider. A Xamarin.Forms
			// Slider gives a single double between its Minimum and Maximum.
			imgAVSTransparency = this.FindByName<global::Xamarin.Forms.Image>("imgAVSTransparency");
			slAVSTransparency = this.FindByName<global::Xamarin.Forms.Slider>("slAVSTransparency");
			fraChooseLocale = this.FindByName<global::Xamarin.Forms.Frame>("fraChooseLocale");
			// The locale list is a plain Xamarin.Forms Picker rather than an EnumPicker, so its
			// items are not tied to an enum type.
			pikrChooseLocale = this.FindByName<global::Xamarin.Forms.Picker>("pikrChooseLocale");
			fraStoragePath = this.FindByName<global::Xamarin.Forms.Frame>("fraStoragePath");
			// The storage path is reached through a Button rather than a picker.
			btnStoragePath = this.FindByName<global::Xamarin.Forms.Button>("btnStoragePath");
			fraSettingsPages = this.FindByName<global::Xamarin.Forms.Frame>("fraSettingsPages");
			// Three Buttons follow the fraSettingsPages Frame with no other Frame between them,
			// and they are the method's last lookups. After these, every field has been assigned,
			// or left null for any name the XAML lacks.
			btnSettingsPage = this.FindByName<global::Xamarin.Forms.Button>("btnSettingsPage");
			btnOverlaySettings = this.FindByName<global::Xamarin.Forms.Button>("btnOverlaySettings");
			btnAccessibilitySettings = this.FindByName<global::Xamarin.Forms.Button>("btnAccessibilitySettings");
		}
	}
}

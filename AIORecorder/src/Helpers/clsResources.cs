/*
 * Exposes app-wide text values from the Xamarin.Forms application resource dictionary through one
 * shared instance, looking each up under a key equal to its property name.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace AIORecorder.Helpers
{
    public class clsResources : INotifyPropertyChanged
    {
        /// <summary>
        /// The shared instance holds no state of its own, so it reads the same values as any other
        /// instance.
        /// </summary>
        public static clsResources Current = new clsResources();

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private const string SET_STRING = "set_";


        #region messages

        /// <summary>
        /// Each property reads the resource again on every access, so the key must exist under the
        /// property's name. No property here calls OnPropertyChanged.
        /// </summary>
        public string AppName => Application.Current.Resources[nameof(AppName)].ToString();
        public string AppSupportEmail => Application.Current.Resources[nameof(AppSupportEmail)].ToString();
        public string AppWebsite => Application.Current.Resources[nameof(AppWebsite)].ToString();
        public string ShareAppText => Application.Current.Resources[nameof(ShareAppText)].ToString();
        public string PlayStoreUrl => Application.Current.Resources[nameof(PlayStoreUrl)].ToString();
        public string Locale => Application.Current.Resources[nameof(Locale)].ToString();
        public string Language => Application.Current.Resources[nameof(Language)].ToString();

        #endregion
    }

}

/*
 * Describes one file entry in a selectable list for data binding. Setting the path, name or
 * selection flag raises PropertyChanged, so a bound view refreshes. Size, creation time and
 * contact name are plain auto-properties that raise nothing, so a view bound to them will not see
 * later changes.
 */
using System;
using System.ComponentModel;

namespace AIORecorder.Models
{

    public class FileListViewItem : INotifyPropertyChanged
    {
        private bool _blnIsSelected;
        private string _strFilePath = string.Empty;
        private string _strFileName = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name, or returns early when nothing is subscribed.
        /// Each caller passes its own property name as a literal, so renaming a property means
        /// updating that string too.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public string strFilePath
        {
            get
            {
                return _strFilePath;
            }
            set
            {
                _strFilePath = value;
                OnPropertyChanged("strFilePath");
            }
        }

        public string strFileName
        {
            get
            {
                return _strFileName;
            }
            set
            {
                _strFileName = value;
                OnPropertyChanged("strFileName");
            }
        }

        public string strFileSize { get; set; }

        public DateTime dtmCreationTime { get; set; }

        public string strContactName { get; set; }

        public bool IsSelected
        {
            get
            {
                return _blnIsSelected;
            }
            set
            {
                _blnIsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}

/*
 * A ListView with its own multi-select. Each tap flips the tapped FileListViewItem's IsSelected
 * flag and adds it to or removes it from SelectedItems, while the built-in single selection is
 * cleared. Any error during a tap is reported through clsFrequent.Toast_Message instead of
 * propagating.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xamarin.Forms;
using AIORecorder.Models;
using AIORecorder.Helpers;

namespace AIORecorder.Controls
{
    /// <summary>Defines the <see cref="clsListView" />.</summary>
    public class clsListView : ListView
    {
        #region [ Constructors / Finalizers ]

        /// <summary>Initializes a new instance of the <see cref="clsListView" /> class.</summary>
        public clsListView()
        {
            ItemTapped += clsListView_ItemTapped;
        }

        #endregion [ Constructors / Finalizers ]

        #region [ Public / Private Variables ]

        /// <summary>Defines the selectedItems.</summary>
        private ObservableCollection<FileListViewItem> selectedItems = new ObservableCollection<FileListViewItem>();

        /// <summary>Gets the SelectedItems.</summary>
        public ObservableCollection<FileListViewItem> SelectedItems { get { return selectedItems; } }

        #endregion [ Public / Private Variables ]

        #region [ Events ]

        /// <summary>The clsListView_ItemTapped.</summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="e">The e<see cref="ItemTappedEventArgs" />.</param>
        private void clsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the tapped item is not a FileListViewItem, this is null, and the
                // NullReferenceException from Select_Item lands in the catch below.
                FileListViewItem objFSLVI = e.Item as FileListViewItem;

                Select_Item(objFSLVI);
                // Clearing the built-in selection removes its row highlight, which leaves
                // IsSelected as the only selection state.
                SelectedItem = null;
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        #endregion [ Events ]

        #region [ Public / Private Methods ]

        /// <summary>The Select_Item.</summary>
        /// <param name="objLVI">The objLVI<see cref="FileListViewItem" />.</param>
        public void Select_Item(FileListViewItem objLVI)
        {
            // Toggling keeps SelectedItems in tap order. If IsSelected was already true on an item
            // never added, this call sets it false and Remove finds nothing, which does no harm.
            objLVI.IsSelected = !objLVI.IsSelected;

            if (objLVI.IsSelected == true)
                SelectedItems.Add(objLVI);
            else
                SelectedItems.Remove(objLVI);
        }

        #endregion [ Public / Private Methods ]
    }
}

/*
 * Checks runtime permissions through Xamarin.Essentials in a fixed order and asks for any not yet
 * granted. Storage read and then storage write form the common base; calls add contacts and phone,
 * audio adds the microphone, and video adds the camera. Each chain stops at the first permission
 * not granted and returns that status, so a Granted result means every permission in the chain is
 * granted. Requests can show system prompts, so callers await these methods.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AIORecorder.Helpers
{
    public class clsPermissions
    {
        public async Task<PermissionStatus> Check_Minimum_Permissions()
        {
            PermissionStatus status = PermissionStatus.Denied;

            status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status != PermissionStatus.Granted)
            {
                // Asks only when the check did not return Granted, so permissions already held
                // raise no prompt.
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }
            if (status != PermissionStatus.Granted)
            {
                return status;
            }

            status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            return status;
        }

        /// <summary>
        /// Order is storage, then contacts, then phone; a status other than Granted does not say
        /// which step stopped the chain.
        /// </summary>
        public async Task<PermissionStatus> Check_Call_Recording_Permissions()
        {
            PermissionStatus status = await Check_Minimum_Permissions();
            if (status != PermissionStatus.Granted)
            {
                return status;
            }

            status = await Permissions.CheckStatusAsync<Permissions.ContactsRead>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.ContactsRead>();
            }
            if (status != PermissionStatus.Granted)
            {
                return status;
            }

            status = await Permissions.CheckStatusAsync<Permissions.Phone>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Phone>();
            }

            return status;
        }

        /// <summary>
        /// Storage first, then the microphone, which is requested only after both storage
        /// permissions are granted.
        /// </summary>
        public async Task<PermissionStatus> Check_Audio_Recording_Permissions()
        {
            PermissionStatus status = await Check_Minimum_Permissions();
            if (status != PermissionStatus.Granted)
            {
                return status;
            }

            status = await Permissions.CheckStatusAsync<Permissions.Microphone>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Microphone>();
            }

            return status;
        }

        /// <summary>
        /// Storage first, then the camera; the microphone is not part of this chain.
        /// </summary>
        public async Task<PermissionStatus> Check_Video_Recording_Permissions()
        {
            PermissionStatus status = await Check_Minimum_Permissions();
            if (status != PermissionStatus.Granted)
            {
                return status;
            }

            status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();
            }

            return status;
        }
    }
}

/*
 * Password-protected locked mode for the application. SetLockedMode keeps the lock state in step
 * in three places: the lockedMode field, the persisted Settings.Default.LockedMode flag, and a
 * marker prefix in the decrypted password stored in LockData.Password. Unlocking asks for the
 * password through FormPassword. Locking and lock-on-exit first need a password to be set. Changes
 * to either flag are published through the two subjects.
 */
namespace Mars.inPhoto.Core.Services
{
    using System;
    using System.Reactive.Subjects;
    using System.Windows.Forms;

    using global::Mars.inPhoto.Core.Properties;
    using global::Mars.inPhoto.Core.Protection;

    internal class AuthorizationService : IAuthorizationService
    {
        private const string LockedRegionPrefix = "[inPhoto_LOCKED_MODE]";

        private readonly IMessagingService messagingService;

        private bool lockedMode;

        public bool LockedMode
        {
            get
            {
                return this.lockedMode;
            }

            set
            {
                this.SetLockedMode(value);
            }
        }

        public IObservable<bool> LockedModeChanged
        {
            get
            {
                return this.lockedModeChanged;
            }
        }

        public bool LockOnExit
        {
            get
            {
                return Settings.Default.LockOnExit;
            }
        }

        public IObservable<bool> LockOnExitChanged
        {
            get
            {
                return this.lockOnExitChanged;
            }
        }

        private readonly Subject<bool> lockedModeChanged = new Subject<bool>();

        private readonly Subject<bool> lockOnExitChanged = new Subject<bool>();

        public AuthorizationService(IMessagingService messagingService)
        {
            this.messagingService = messagingService;

            this.lockedMode = Settings.Default.LockedMode;
        }

        /// <summary>
        /// Returns early when the state is unchanged, so subscribers see only real changes.
        /// Otherwise it adds or removes the marker prefix in the stored password and re-encrypts
        /// it, then updates the field and the setting before notifying LockedModeChanged.
        /// </summary>
        private void SetLockedMode(bool locked)
        {
            if (this.lockedMode == locked)
            {
                return;
            }

            string passwordValue = CryptServices.Decrypt(LockData.Password);

            if (locked)
            {
                if (!passwordValue.Contains(LockedRegionPrefix))
                {
                    passwordValue = LockedRegionPrefix + passwordValue;
                }
            }
            else if (passwordValue.Contains(LockedRegionPrefix))
            {
                passwordValue = passwordValue.Substring(LockedRegionPrefix.Length);
            }

            LockData.Password = CryptServices.Encrypt(passwordValue);

            this.lockedMode = locked;
            Settings.Default.LockedMode = locked;

            this.lockedModeChanged.OnNext(locked);
        }

        /// <summary>
        /// When unlocked, returns true at once; when locked, it prompts for the password and
        /// returns true only if the correct one was entered.
        /// </summary>
        public bool RequestAdminRights()
        {
            if (this.LockedMode)
            {
                this.UnblockParameters();
            }

            return !this.LockedMode;
        }

        /// <summary>
        /// The stored password with the locked-mode marker removed; the empty check and the unlock
        /// comparison both use this value.
        /// </summary>
        private static string Password
        {
            get
            {
                string passwordValue = CryptServices.Decrypt(LockData.Password);

                if (passwordValue.Contains(LockedRegionPrefix))
                {
                    passwordValue = passwordValue.Substring(LockedRegionPrefix.Length);
                }

                return passwordValue;
            }
        }

        private static bool PasswordIsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Password);
            }
        }

        public void ChangePassword()
        {
            this.SetPassword();
        }

        /// <summary>
        /// Returns whether the dialog was accepted. On OK the new password, without the marker,
        /// replaces the stored one and the lock is released; LockedModeChanged fires only if it had
        /// been locked.
        /// </summary>
        private bool SetPassword()
        {
            bool result = false;

            using (var dialog = new FormPassword())
            {
                string password = CryptServices.Decrypt(LockData.Password);

                dialog.SetPasswordMode(true, password);
                dialog.AllowEmptyPassword = false;

                result = dialog.ShowDialog() == DialogResult.OK;

                if (result)
                {
                    LockData.Password = CryptServices.Encrypt(dialog.Password);
                    this.LockedMode = false;
                }
            }

            return result;
        }

        public void ToggleLockedMode()
        {
            if (this.LockedMode)
            {
                this.UnblockParameters();
            }
            else
            {
                this.BlockParameters();
            }
        }

        /// <summary>
        /// If no password is set, the user is asked for one; if that leaves it empty, the second
        /// check keeps the application unlocked.
        /// </summary>
        private void BlockParameters() 
        {
            if (PasswordIsEmpty)
            {
                this.ChangePassword();
            }

            if (!PasswordIsEmpty)
            {
                this.LockedMode = true;
            }
        }
        
        /// <summary>
        /// Cancelling the dialog changes nothing. On OK, a matching password unlocks, while a wrong
        /// one keeps the lock and shows an error.
        /// </summary>
        private void UnblockParameters()
        {
            using (var dialog = new FormPassword())
            {
                string password = CryptServices.Decrypt(LockData.Password);

                dialog.SetPasswordMode(false, password);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.LockedMode = Password != dialog.Password;

                    if (this.LockedMode)
                    {
                        this.messagingService.Error(Resources.Main_PasswordIncorrect);
                    }
                }
            }
        }

        /// <summary>
        /// Turning lock-on-exit on needs a password, and cancelling that dialog leaves the setting
        /// unchanged; turning it off needs none. The new value is published after the change.
        /// </summary>
        public void ToggleLockOnExit()
        {
            if (!Settings.Default.LockOnExit && PasswordIsEmpty)
            {
                if (!this.SetPassword())
                {
                    return;
                }
            }

            Settings.Default.LockOnExit = !Settings.Default.LockOnExit;
            this.lockOnExitChanged.OnNext(Settings.Default.LockOnExit);
        }

        /// <summary>
        /// Only the persisted flag is set; the field, the password marker and LockedModeChanged are
        /// left alone, and the constructor reads this flag to start locked.
        /// </summary>
        public void HandleApplicationExit()
        {
            if (Settings.Default.LockOnExit)
            {
                Settings.Default.LockedMode = true;
            }
        }
    }
}

/*
 * Shared service for a locked mode and a lock-on-exit flag, each exposed as a property plus an
 * IObservable of its changes, alongside toggles, an admin-rights request, a password change and an
 * exit hook.
 */
using System;

namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface IAuthorizationService : IService
	{
		bool RequestAdminRights();

		bool LockedMode { get; set; }		
		IObservable<bool> LockedModeChanged { get; }
		void ChangePassword();
		void ToggleLockedMode();

		/// <summary>
		/// Unlike LockedMode this flag has no setter, so ToggleLockOnExit is the only way this
		/// interface offers to change it.
		/// </summary>
		bool LockOnExit { get; }
		IObservable<bool> LockOnExitChanged { get; }
		void ToggleLockOnExit();
		void HandleApplicationExit();
	}
}

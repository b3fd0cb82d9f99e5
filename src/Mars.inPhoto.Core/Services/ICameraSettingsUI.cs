/*
 * Shared camera-settings window contract with show, close, lock and visibility calls, plus an
 * observable FormVisible stream of bools.
 */
using System;

namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface ICameraSettingsUI : IService
	{
		IObservable<bool> FormVisible { get; }

		void Show();
		void Close();
		void SetLocked(bool locked);
		void SetVisible(bool visible);
	}
}

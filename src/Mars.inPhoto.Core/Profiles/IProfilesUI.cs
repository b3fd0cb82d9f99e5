/*
 * UI entry points for profiles: a new profile, the manager, a profile update, and a selection menu
 * placed at a given Point.
 */
using System.Drawing;

namespace Mars.inPhoto.Core.Profiles
{
	public interface IProfilesUI : IService
	{
		void NewProfile();
		void ShowManager();
		void ShowSelectProfileMenu(Point location);
		void ShowUpdateProfile();
	}
}

/*
 * Shared service for named settings profiles: it creates a profile from a SettingsType array,
 * applies, updates, renames, deletes and copies profiles, and reports all names, the current
 * profile and per-profile info.
 */
using Mars.Common.Profiles;

namespace Mars.inPhoto.Core.Profiles
{
	[ServiceMeta(Shared = true)]
	public interface IProfilesService : IService
	{
		void Create(string name, SettingsType[] types);
		void Apply(string name);
		void Update(string name);
		string[] Profiles { get; }
		string CurrentProfile { get; }
		void ResetCurrentProfile();
		IProfileInfo ProfileInfo(string name);
		void Rename(string oldName, string newName);
		void Delete(string name);
		void Copy(string src, string dst);
	}
}

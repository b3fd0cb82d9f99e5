/*
 * Service that builds a set of option pages through include, exclude and only-matching calls, then
 * shows them through Show, which returns a bool.
 */
using Mars.Common.Options;

namespace Mars.inPhoto.Core.Options
{
	public interface IOptionsService : IService
	{
		void IncludePage(IOptionPage page);
		void ExcludePages(System.Predicate<IOptionPage> predicate);
		void OnlyPages(System.Predicate<IOptionPage> predicate);
		bool Show();
	}
}

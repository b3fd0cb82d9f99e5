/*
 * Service contract that has one parameterless Show method with no return value.
 */
namespace Mars.inPhoto.Core.Services
{
	public interface IAboutService : IService
	{
		void Show();
	}
}

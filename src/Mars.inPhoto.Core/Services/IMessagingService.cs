/*
 * Shared user-messaging service with four notices that return nothing, one per severity, and five
 * dialogs that return a bool, including text input and bounded number input.
 */
namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface IMessagingService : IService
	{
		void Info(string message);
		void Error(string message);
		void Warn(string message);
		void Exclamation(string message);

		bool QuestionDialog(string message);
		bool ErrorDialog(string message);
		bool WarnDialog(string message);
		bool InputDialog(string title, string description, out string input);
		/// <summary>
		/// Because value is passed by ref, it can carry the starting number in and the entered
		/// number back out, within minValue and maxValue.
		/// </summary>
		bool NumberInputDialog(string title, string description, int minValue, int maxValue, ref int value);
	}
}

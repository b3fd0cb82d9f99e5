/*
 * Declares the commands a handler must support: TWAIN mode, activation, capture, shutdown and
 * switching compact mode on or off.
 */
namespace Mars.inPhoto.Core.Messaging
{
	public interface IMessageHandler
	{
		void SetTwainMode();

		void Activate();

		void Capture();

		void Shutdown();
		
		void SetCompactMode(bool isCompactMode);
	}
}

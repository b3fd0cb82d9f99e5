/*
 * Shared voice service that adds a countdown control given a parent and an anchor control, starts,
 * and runs or resets an informant.
 */
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface IVoiceService : IService
	{
		void AddCountDownControl(Control parent, Control anchorControl);
		void Start();
		void RunInformant();
		void ResetInformant();		
	}
}

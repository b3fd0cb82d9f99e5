/*
 * Presenter contract that is handed the main form, as IMainForm, through SetMainForm.
 */
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI
{
	public interface IMainFormPresenter
	{
		void SetMainForm(IMainForm form);
	}
}

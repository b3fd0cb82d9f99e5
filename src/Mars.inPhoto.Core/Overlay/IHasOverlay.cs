/*
 * Lets a type receive a DrawOverlay through a single setter; it has no access modifier, so it is
 * internal to its assembly.
 */
using Mars.Common.Controls;

namespace Mars.inPhoto.Core.Overlay
{
	interface IHasOverlay
	{
		void SetOverlay(DrawOverlay overlay);
	}
}

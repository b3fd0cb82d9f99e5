/*
 * Quarter-turn rotation steps, with Max equal to Rotate270 (3), plus an internal None, Left or
 * Right direction enum.
 */
namespace Mars.inPhoto.Core.Processors
{
	public enum Rotation
	{
		None,
		Rotate90,
		Rotate180,
		Rotate270,
		Max = Rotate270
	}

	enum RotationDirection
	{
		None,
		Left,
		Right
	}
}

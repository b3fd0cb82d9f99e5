/*
 * Service contract that saves an Image together with a sequence of PropertyItem metadata entries.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Mars.inPhoto.Core.Processing
{
	public interface IImageSaver : IService
	{
		void Save(Image image, IEnumerable<PropertyItem> propertyItems);
	}
}

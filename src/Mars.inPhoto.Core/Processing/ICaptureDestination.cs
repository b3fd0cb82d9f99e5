/*
 * Service contract for a target that receives a ProcessorContext; its ServiceMeta attribute sets
 * RegisterSelf to true.
 */
namespace Mars.inPhoto.Core.Processing
{
	[ServiceMeta(RegisterSelf = true)]
	public interface ICaptureDestination : IService
	{
		void Receive(ProcessorContext context);
	}
}

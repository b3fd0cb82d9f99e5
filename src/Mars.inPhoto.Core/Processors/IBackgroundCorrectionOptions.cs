/*
 * Service contract whose Show takes an Action callback, applySettings, as its only argument.
 */
using System;
using System.Reactive;

namespace Mars.inPhoto.Core.Processors
{
	public interface IBackgroundCorrectionOptions : IService
	{
		void Show(Action applySettings);		
	}
}

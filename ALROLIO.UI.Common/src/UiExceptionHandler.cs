using System;
using ALROLIO.Common.Exceptions;
using Msg = ALROLIO.Localization.LocalizationFiles.Common.UiCommon;
using ALROLIO.Common.ExceptionHandling;
using Unity;

namespace ALROLIO.UI.Common
{
	public class UiExceptionHandler : IUiExceptionHandler
	{
		[Dependency]
		public IUINotificationsService UINotificationsService { get; set; }

		/// <summary>
		/// Non-AlrolioException errors are wrapped in a generic localized message, with the
		/// original as the inner exception.
		/// </summary>
		public void Handle(Exception ex)
		{
			if (!(ex is AlrolioException))
				ex = new UnhandledAppilcationException(Msg.UnhandledExceptionMessage, ex);
			UINotificationsService.ShowException(ex);
		}
	}
}

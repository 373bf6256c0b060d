/*
 * Immutable error message attached to a relation cell; the message must not be null.
 */
using System;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public class RelationError
	{
		public RelationError(string error)
		{
			if (error == null)
			{
				throw new ArgumentNullException("error");
			}
			Error = error;
		}

		public string Error { get; private set; }
	}
}

/*
 * Pairs a selection flag with an arbitrary data object.
 */
namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public class RelationInfo
	{
		public bool IsSelected { get; set; }

		public object Data { get; set; }
	}
}

/*
 * Sets up the relation data source builder so that each row also exposes its error and selection
 * containers.
 */
namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public sealed class UserGroupRelationsDataSourceBuilder<TRow, TColumn>
		: RelationsDataSourceBuilder<TRow, TColumn, RelationEditValue>
		where TRow : RelationDataHolder
		where TColumn : class
	{
		public UserGroupRelationsDataSourceBuilder()
		{
			UseRowProperty(RelationDataHolder.RelationErrorsContainerProperty);
			UseRowProperty(RelationDataHolder.RelationSelectionsContainerProperty);
		}
	}
}

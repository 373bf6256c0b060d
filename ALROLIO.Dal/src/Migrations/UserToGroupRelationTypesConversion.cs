/*
 * Rewrites RelationType_DB in every UserGroups row. Stored values 1 to 5 map to the integers of
 * RelationType User, EKey, Transponder, RemoteKey and SmartDevice, and anything else maps to
 * Nothing.
 */
namespace ALROLIO.Dal.Migrations
{
    using System.Data.Entity.Migrations;
    using DataTransferModel.Helpers;

    public partial class UserToGroupRelationTypesConversion : DbMigration
    {
        public override void Up()
        {
            string relationType = "RelationType_DB";
            string relationFormat = @"
                UPDATE UserGroups  
                SET {0} =
	                (CASE  
     	                WHEN {1} = 1 THEN {2}
		                WHEN {3} = 2 THEN {4}
		                WHEN {5} = 3 THEN {6}
		                WHEN {7} = 4 THEN {8}
		                WHEN {9} = 5 THEN {10}
      	                ELSE {11}  
	                END)";

            // The column name fills placeholders {0}, {1}, {3}, {5}, {7} and {9}, and the enum
            // integers fill the rest. Each WHEN tests the row's pre-update value, so a row holding
            // 2 gets (int)RelationType.EKey. NULL falls to ELSE.
            string relationSetup = string.Format(relationFormat, relationType, relationType, (int)RelationType.User, relationType, (int)RelationType.EKey,
                relationType, (int)RelationType.Transponder, relationType, (int)RelationType.RemoteKey, relationType,
                (int)RelationType.SmartDevice, (int)RelationType.Nothing);

            Sql(relationSetup);
        }
    }
}

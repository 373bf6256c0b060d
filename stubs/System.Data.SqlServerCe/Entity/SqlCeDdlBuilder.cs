// Part of the stand-in for the Entity Framework provider for SQL Server Compact: the script that
// creates the tables of a store model (what the provider's CreateDatabase runs), written for the
// SQLite file behind the stand-in.
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace System.Data.Entity.SqlServerCompact
{
    internal static class SqlCeDdlBuilder
    {
        internal static string CreateScript(StoreItemCollection storeItems)
        {
            var script = new StringBuilder();
            foreach (EntityContainer container in storeItems.GetItems<EntityContainer>())
            {
                List<AssociationSet> associations = container.BaseEntitySets.OfType<AssociationSet>().ToList();
                foreach (EntitySet entitySet in container.BaseEntitySets.OfType<EntitySet>())
                {
                    var lines = new List<string>();
                    IList<EdmMember> keys = entitySet.ElementType.KeyMembers;
                    bool rowIdKey = false;
                    foreach (EdmProperty property in entitySet.ElementType.Properties)
                    {
                        // An identity column becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT
                        // only when it is the entity's single key, where the SQL Server Compact
                        // provider writes IDENTITY; an identity on a non-key or composite-key
                        // property gets a plain typed column here.
                        bool identity = property.StoreGeneratedPattern == StoreGeneratedPattern.Identity
                                        && keys.Count == 1 && keys[0] == property;
                        rowIdKey |= identity;
                        lines.Add(identity
                            ? Quote(property.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                            : Quote(property.Name) + " " + ColumnType(property.TypeUsage) + (property.Nullable ? " NULL" : " NOT NULL"));
                    }

                    if (!rowIdKey && keys.Count > 0)
                        lines.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => Quote(k.Name))) + ")");

                    foreach (AssociationSet association in associations)
                    {
                        ReferentialConstraint constraint = association.ElementType.ReferentialConstraints.FirstOrDefault();
                        if (constraint == null || association.AssociationSetEnds[constraint.ToRole.Name].EntitySet != entitySet)
                            continue;
                        EntitySet principal = association.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                        bool cascade = ((AssociationEndMember)constraint.FromRole).DeleteBehavior == OperationAction.Cascade;
                        lines.Add(string.Format(
                            "FOREIGN KEY ({0}) REFERENCES {1} ({2}){3}",
                            string.Join(", ", constraint.ToProperties.Select(p => Quote(p.Name))),
                            Quote(TableName(principal)),
                            string.Join(", ", constraint.FromProperties.Select(p => Quote(p.Name))),
                            cascade ? " ON DELETE CASCADE" : string.Empty));
                    }

                    script.AppendFormat("CREATE TABLE {0} (\n    {1}\n);\n", Quote(TableName(entitySet)), string.Join(",\n    ", lines));
                }
            }

            return script.ToString();
        }

        internal static string Quote(string name)
        {
            return "[" + name + "]";
        }

        private static string TableName(EntitySet entitySet)
        {
            return entitySet.Table ?? entitySet.Name;
        }

        private static string ColumnType(TypeUsage typeUsage)
        {
            string name = typeUsage.EdmType.Name;
            Facet facet;
            if (typeUsage.Facets.TryGetValue("MaxLength", false, out facet) && !facet.Description.IsConstant
                && !facet.IsUnbounded && facet.Value is int)
                return string.Format(CultureInfo.InvariantCulture, "{0}({1})", name, facet.Value);

            Facet scale;
            if (typeUsage.Facets.TryGetValue("Precision", false, out facet) && !facet.Description.IsConstant && facet.Value is byte
                && typeUsage.Facets.TryGetValue("Scale", false, out scale) && scale.Value is byte)
                return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2})", name, facet.Value, scale.Value);

            return name;
        }
    }
}

// Stand-in for the provider manifest of the Entity Framework provider for SQL Server Compact
// (System.Data.Entity.SqlServerCompact): the store types and functions of the stand-in's store.
// It is SQLite's manifest (read from System.Data.SQLite.EF6) plus the SQL Server Compact store
// types that SQLite's lacks (image, ntext, varbinary, bigint), so that a model naming them builds.
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite.EF6;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace System.Data.Entity.SqlServerCompact
{
    public sealed class SqlCeProviderManifest : DbXmlEnabledProviderManifest
    {
        private const string SqliteManifestResource = "System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml";

        private static readonly string[] ExtraTypes =
        {
            "<Type Name='image' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength DefaultValue='1073741823' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>",
            "<Type Name='varbinary' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength Minimum='1' Maximum='8000' DefaultValue='8000' Constant='false' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>",
            "<Type Name='ntext' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='536870911' Constant='true' /><Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>",
            "<Type Name='bigint' PrimitiveTypeKind='Int64' />",
        };

        public SqlCeProviderManifest(string sqliteManifestToken)
            : base(CreateManifestReader())
        {
            SqliteManifestToken = sqliteManifestToken;
        }

        /// <summary>
        /// The token of the SQLite manifest that SQLite's SQL generation is run with.
        /// </summary>
        internal string SqliteManifestToken { get; }

        private static XmlReader CreateManifestReader()
        {
            XDocument document;
            using (var stream = typeof(SQLiteProviderFactory).Assembly.GetManifestResourceStream(SqliteManifestResource))
            {
                document = XDocument.Load(stream);
            }

            XNamespace ns = document.Root.Name.Namespace;
            XElement types = document.Root.Element(ns + "Types");
            foreach (string extra in ExtraTypes)
            {
                XElement type = XElement.Parse(extra);
                foreach (XElement element in type.DescendantsAndSelf())
                    element.Name = ns + element.Name.LocalName;
                types.Add(type);
            }

            return document.CreateReader();
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Only conceptual-schema requests are answered, with null; the store schema definition
            // and mapping that the SQL Server Compact provider supplies throw
            // ProviderIncompatibleException here.
            if (informationType == ConceptualSchemaDefinition || informationType == ConceptualSchemaDefinitionVersion3)
                return null;
            throw new ProviderIncompatibleException(string.Format("The provider does not support the information type '{0}'.", informationType));
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            string name = storeType.EdmType.Name.ToLowerInvariant();
            PrimitiveType edmType;
            if (!StoreTypeNameToEdmPrimitiveType.TryGetValue(name, out edmType))
                throw new ArgumentException(string.Format("The store type '{0}' is not supported.", name));

            int maxLength;
            bool bounded = TryGetMaxLength(storeType, out maxLength);
            switch (edmType.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    bool unicode = name.StartsWith("n", StringComparison.Ordinal);
                    bool fixedLength = name == "char" || name == "nchar";
                    return bounded
                        ? TypeUsage.CreateStringTypeUsage(edmType, unicode, fixedLength, maxLength)
                        : TypeUsage.CreateStringTypeUsage(edmType, unicode, fixedLength);
                case PrimitiveTypeKind.Binary:
                    return bounded
                        ? TypeUsage.CreateBinaryTypeUsage(edmType, false, maxLength)
                        : TypeUsage.CreateBinaryTypeUsage(edmType, false);
                case PrimitiveTypeKind.Decimal:
                    Facet precision, scale;
                    if (storeType.Facets.TryGetValue("Precision", false, out precision) && precision.Value != null
                        && storeType.Facets.TryGetValue("Scale", false, out scale) && scale.Value != null)
                        return TypeUsage.CreateDecimalTypeUsage(edmType, (byte)precision.Value, (byte)scale.Value);
                    return TypeUsage.CreateDecimalTypeUsage(edmType);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(edmType, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edmType);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var primitiveType = edmType.EdmType as PrimitiveType;
            if (primitiveType == null)
                throw new ArgumentException(string.Format("The type '{0}' has no store type.", edmType));

            int maxLength;
            bool bounded = TryGetMaxLength(edmType, out maxLength);
            switch (primitiveType.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean:
                    return Default("bit");
                case PrimitiveTypeKind.Byte:
                    return Default("tinyint");
                case PrimitiveTypeKind.Int16:
                    return Default("smallint");
                case PrimitiveTypeKind.Int32:
                    return Default("int");
                case PrimitiveTypeKind.Int64:
                    // Int64 maps to SQLite's integer here, where the SQL Server Compact provider
                    // maps it to bigint.
                    return Default("integer");
                case PrimitiveTypeKind.Guid:
                    return Default("uniqueidentifier");
                case PrimitiveTypeKind.Double:
                    return Default("float");
                case PrimitiveTypeKind.Single:
                    return Default("real");
                case PrimitiveTypeKind.DateTime:
                    return Default("datetime");
                case PrimitiveTypeKind.Decimal:
                    Facet precision, scale;
                    byte p = edmType.Facets.TryGetValue("Precision", false, out precision) && precision.Value != null ? (byte)precision.Value : (byte)18;
                    byte s = edmType.Facets.TryGetValue("Scale", false, out scale) && scale.Value != null ? (byte)scale.Value : (byte)0;
                    return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["decimal"], p, s);
                // Binary maps to SQLite's blob, carrying the model's MaxLength when it is bounded,
                // where the SQL Server Compact provider uses varbinary, or image when unbounded.
                case PrimitiveTypeKind.Binary:
                    return bounded
                        ? TypeUsage.CreateBinaryTypeUsage(StoreTypeNameToStorePrimitiveType["blob"], false, maxLength)
                        : TypeUsage.CreateBinaryTypeUsage(StoreTypeNameToStorePrimitiveType["blob"], false);
                case PrimitiveTypeKind.String:
                    Facet unicodeFacet, fixedFacet;
                    bool unicode = !edmType.Facets.TryGetValue("Unicode", false, out unicodeFacet) || unicodeFacet.Value == null || (bool)unicodeFacet.Value;
                    bool fixedLength = edmType.Facets.TryGetValue("FixedLength", false, out fixedFacet) && fixedFacet.Value != null && (bool)fixedFacet.Value;
                    // A string whose Unicode facet is false gets char or varchar here, types that
                    // SQL Server Compact, with only nchar, nvarchar and ntext, does not have.
                    string name = (fixedLength ? "char" : "varchar");
                    PrimitiveType storeType = StoreTypeNameToStorePrimitiveType[unicode ? "n" + name : name];
                    return bounded
                        ? TypeUsage.CreateStringTypeUsage(storeType, unicode, fixedLength, maxLength)
                        : TypeUsage.CreateStringTypeUsage(storeType, unicode, fixedLength);
                default:
                    throw new NotSupportedException(string.Format("The type '{0}' has no store type.", edmType));
            }
        }

        private TypeUsage Default(string storeTypeName)
        {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[storeTypeName]);
        }

        private static bool TryGetMaxLength(TypeUsage typeUsage, out int maxLength)
        {
            Facet facet;
            maxLength = 0;
            if (typeUsage.Facets.TryGetValue("MaxLength", false, out facet) && !facet.IsUnbounded && facet.Value is int)
            {
                maxLength = (int)facet.Value;
                return true;
            }

            return false;
        }
    }
}

/*
 * Builds a binding list and grid column descriptions for a matrix of row entities against column
 * entities, where each cell is a TValue read and written through delegates. Rows, Columns, Get,
 * Set, UseRowProperty and ColumnFilter each store one setting and return the builder for chaining.
 * They must all be called before Build, which reads every setting. Build adds descriptors for the
 * chosen row properties and the row field, then one RelationPropertyDescriptor per column entity,
 * and fills the list with the row entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
    public class RelationsDataSourceBuilder<TRow, TColumn, TValue> where TRow : class where TColumn : class
    {
        private IEnumerable<TColumn> _columnEntities;
        private IEnumerable<TRow> _rowEntities;
        private Func<TColumn, String> _getColumnCaption;
        private String _rowFieldName;
        private String _rowsHeader;
        private String _columnsHeader;
        private Func<TRow, TColumn, TValue> _getValue;
        private Action<TRow, TColumn, TValue> _setValue;
        private ColumnFilterMenuDescription _columnFilter;
        /// <summary>
        /// Extra TRow property names to expose, kept in first-added order without duplicates.
        /// </summary>
        readonly List<String> _rowPropertiesNames = new List<String>();

        public RelationsDataSourceBuilder<TRow, TColumn, TValue> Rows(IEnumerable<TRow> rowEntities, String rowFieldName, String rowsHeader)
        { 
            _rowEntities = rowEntities;
            _rowFieldName = rowFieldName;
            _rowsHeader = rowsHeader;
            return this;
        }

        public RelationsDataSourceBuilder<TRow, TColumn, TValue> Columns(IEnumerable<TColumn> columnEntities, Func<TColumn, String> getCaption, String columnsHeader)
        {
            _columnEntities = columnEntities;
            _getColumnCaption = getCaption;
            _columnsHeader = columnsHeader;
            return this;
        }

        public RelationsDataSourceBuilder<TRow, TColumn, TValue> Get(Func<TRow, TColumn, TValue> getValue)
        {
            _getValue = getValue;
            return this;
        }   

        public RelationsDataSourceBuilder<TRow, TColumn, TValue> Set(Action<TRow, TColumn, TValue> setValue)
        {
            _setValue = setValue;
            return this;
        }

        /// <summary>
        /// A name already added is ignored, so repeated calls keep a single descriptor for it.
        /// </summary>
        public RelationsDataSourceBuilder<TRow, TColumn, TValue> UseRowProperty(String propertyName)
        {
            if (!_rowPropertiesNames.Contains(propertyName))
                _rowPropertiesNames.Add(propertyName);
            return this;
        }

        public RelationsDataSourceBuilder<TRow, TColumn, TValue> ColumnFilter(ColumnFilterMenuDescription filter)
        {
            _columnFilter = filter;
            return this;
        }

        /// <summary>
        /// Descriptors are ordered as the extra row properties, then the row field, then one per
        /// column entity in enumeration order. Only the row field and the column entities get a
        /// ColumnDescription, so the extra row properties are in the list but have no column of
        /// their own.
        /// </summary>
        public RelationsDataSourceData Build()
        {
            var propertyDescriptors = new List<PropertyDescriptor>();
            var allPropertyDescriptors = TypeDescriptor.GetProperties(typeof (TRow));
            foreach (var propertyName in _rowPropertiesNames)
                propertyDescriptors.Add(allPropertyDescriptors[propertyName]);
            propertyDescriptors.Add(allPropertyDescriptors[_rowFieldName]);

            // The first column shows the row field pinned to the left, with the rows header as its
            // header and the columns header as its secondary header.
            var columnDescriptions = new List<ColumnDescription>
            {
                new ColumnDescription
                {
                    FieldName = _rowFieldName,
                    Header = _rowsHeader,
                    SecondaryHeader = _columnsHeader,
                    DataType = typeof(String),
                    FixedMode = ColumnFixedMode.Left
                },
            };

            foreach (var col in _columnEntities)
            {
                var rowProperty = CreateRelationProperty(col);
                propertyDescriptors.Add(rowProperty.PropertyDescriptor);
                columnDescriptions.Add(rowProperty.ColumnDescription);
            }

            // The list is created with the full descriptor set before the row entities are added.
            var dataSource = new TypedBindingList<TRow>(propertyDescriptors.ToArray());

            foreach (var entity in _rowEntities)
                dataSource.Add(entity);


            return new RelationsDataSourceData
            {
                DataSource = dataSource,
                ColumnDescriptions = columnDescriptions
            };
        }


        /// <summary>
        /// The field name joins the TColumn type name and a new GUID, so a TColumn type named Lock
        /// gives Lock_ followed by the GUID. Names stay unique even when captions repeat, but they
        /// change on every call. The descriptor captures the Get and Set delegates as they are at
        /// this moment, so later Get or Set calls do not affect it.
        /// </summary>
        public RelationPropertyData CreateRelationProperty(TColumn entity)
        {
            var fieldName = $"{typeof(TColumn).Name}_{Guid.NewGuid()}";
            var descriptor = new RelationPropertyDescriptor<TRow, TColumn, TValue>(fieldName, entity, _getValue, _setValue);
            var colDescr = new ColumnDescription
            {
                FieldName = fieldName,
                Header = _getColumnCaption(entity),
                DataType = descriptor.PropertyType,
                FilterMenuTemplate = _columnFilter
            };
            return new RelationPropertyData
            {
                PropertyDescriptor = descriptor,
                ColumnDescription = colDescr
            };
        }
    }

    /// <summary>
    /// Pairs the descriptor of one relation column with the description the grid uses to show it.
    /// </summary>
    public class RelationPropertyData
    {
        public PropertyDescriptor PropertyDescriptor { get; set; }
        public ColumnDescription ColumnDescription { get; set; }
    }
    /// <summary>
    /// Result of Build: the filled list and the column descriptions, with the row field column
    /// first.
    /// </summary>
    public class RelationsDataSourceData
    {
        public ITypedBindingList DataSource { get; set; }
        public List<ColumnDescription> ColumnDescriptions { get; set; }
    }
}

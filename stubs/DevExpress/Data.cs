// Stand-in for DevExpress.Data, DevExpress.Data.Filtering(.Helpers), DevExpress.Utils and
// DevExpress.Utils.Localization(.Internal): the types the project's code names, so that it compiles.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Boolean }

    /// <summary>A column as the data layer sees it; the project reads its field type.</summary>
    public interface IDataColumnInfo
    {
        Type FieldType { get; }
    }

    /// <summary>A bound column of a grid's data controller.</summary>
    public class DataColumnInfo
    {
        public PropertyDescriptor PropertyDescriptor { get; }
    }

    /// <summary>The data side of a grid: the bound columns.</summary>
    public class DataController
    {
        public List<DataColumnInfo> Columns { get; } = new List<DataColumnInfo>();
    }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>A node of a filter expression.</summary>
    public abstract class CriteriaOperator
    {
    }

    /// <summary>"Left IN (operands)".</summary>
    public class InOperator : CriteriaOperator
    {
        public List<CriteriaOperator> Operands { get; set; } = new List<CriteriaOperator>();
    }

    /// <summary>A constant in a filter expression.</summary>
    public class OperandValue : CriteriaOperator
    {
        public object Value { get; set; }
    }
}

namespace DevExpress.Data.Filtering.Helpers
{
    using DevExpress.Data.Filtering;

    /// <summary>Evaluates a filter expression against a row through the given property descriptors.</summary>
    public class ExpressionEvaluator
    {
        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria, bool caseSensitive)
        {
        }

        public object Evaluate(object row)
        {
            // The grid's filter language is not part of this stand-in: grids do not run here.
            throw new NotSupportedException("Filter expressions are not evaluated by the DevExpress stand-in.");
        }
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.Utils.Localization
{
    using DevExpress.Utils.Localization.Internal;

    /// <summary>
    /// Base of the localizers: a table of strings keyed by an enum id. The stand-in keeps no
    /// strings: its DXMessageBox shows the framework's message box, which reads none.
    /// </summary>
    public abstract class XtraLocalizer<T> where T : struct
    {
        public static void SetActiveLocalizerProvider(ActiveLocalizerProvider<T> provider)
        {
        }

        protected virtual void PopulateStringTable()
        {
        }

        protected void AddString(T id, string value)
        {
        }
    }
}

namespace DevExpress.Utils.Localization.Internal
{
    using DevExpress.Utils.Localization;

    public abstract class ActiveLocalizerProvider<T> where T : struct
    {
    }

    /// <summary>Hands out one fixed localizer.</summary>
    public class DefaultActiveLocalizerProvider<T> : ActiveLocalizerProvider<T> where T : struct
    {
        public DefaultActiveLocalizerProvider(XtraLocalizer<T> localizer)
        {
        }
    }
}

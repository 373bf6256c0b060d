// Stand-in for DevExpress.Data, DevExpress.Data.Filtering(.Helpers), DevExpress.Utils and
// DevExpress.Utils.Localization(.Internal): the types the project's code names, so that it compiles.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    /// <summary>A column as the data layer sees it; the project reads its field type.</summary>
    public interface IDataColumnInfo
    {
        Type FieldType { get; }
    }

    /// <summary>A bound column of a grid's data controller.</summary>
    public class DataColumnInfo
    {
        public DataColumnInfo(PropertyDescriptor propertyDescriptor)
        {
            PropertyDescriptor = propertyDescriptor;
        }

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
        public OperandValue()
        {
        }

        public OperandValue(object value)
        {
            Value = value;
        }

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
            Properties = properties;
            Criteria = criteria;
            CaseSensitive = caseSensitive;
        }

        public PropertyDescriptorCollection Properties { get; }
        public CriteriaOperator Criteria { get; }
        public bool CaseSensitive { get; }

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

    /// <summary>Base of the localizers: a table of strings keyed by an enum id.</summary>
    public abstract class XtraLocalizer<T> where T : struct
    {
        static ActiveLocalizerProvider<T> activeProvider;
        readonly Dictionary<T, string> strings = new Dictionary<T, string>();
        bool populated;

        public static void SetActiveLocalizerProvider(ActiveLocalizerProvider<T> provider)
        {
            activeProvider = provider;
        }

        public static XtraLocalizer<T> Active
        {
            get { return activeProvider == null ? null : activeProvider.GetActiveLocalizer(); }
        }

        protected virtual void PopulateStringTable()
        {
        }

        protected void AddString(T id, string value)
        {
            strings[id] = value;
        }

        public string GetLocalizedString(T id)
        {
            if (!populated)
            {
                populated = true;
                PopulateStringTable();
            }
            string value;
            return strings.TryGetValue(id, out value) ? value : id.ToString();
        }
    }
}

namespace DevExpress.Utils.Localization.Internal
{
    using DevExpress.Utils.Localization;

    public abstract class ActiveLocalizerProvider<T> where T : struct
    {
        public abstract XtraLocalizer<T> GetActiveLocalizer();
    }

    /// <summary>Hands out one fixed localizer.</summary>
    public class DefaultActiveLocalizerProvider<T> : ActiveLocalizerProvider<T> where T : struct
    {
        readonly XtraLocalizer<T> localizer;

        public DefaultActiveLocalizerProvider(XtraLocalizer<T> localizer)
        {
            this.localizer = localizer;
        }

        public override XtraLocalizer<T> GetActiveLocalizer()
        {
            return localizer;
        }
    }
}

/*
 * A BindingList that reports a caller-supplied, changeable set of property descriptors to
 * data-bound controls through ITypedList, instead of the properties reflected from T. Descriptors
 * can be added, removed and looked up by name at runtime. Adding raises PropertyAdded and removing
 * raises PropertyRemoved, so listeners can react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace ALROLIO.UI.Common
{
	// Simple, concrete generic class for BindingList.
	public class TypedBindingList<T> : BindingList<T>, ITypedList, ITypedBindingList
    {
		// Hold PropertyDescriptor collections for this list...
		private PropertyDescriptor[] _propertyDescriptors;

		// Constructors for binding lists
		public TypedBindingList(PropertyDescriptor[] propertyDescriptors) : base()
		{
			// A null argument is treated as an empty descriptor set.
			if (propertyDescriptors == null)
				_propertyDescriptors = new PropertyDescriptor[] { };
			else
				_propertyDescriptors = propertyDescriptors;
		}

		public TypedBindingList(IList<T> list) : base(list)
        {
			_propertyDescriptors = new PropertyDescriptor[] { };
        }

		// Implementation detail: To prevent unwanted sharing of managed collection, generate a new 
		// collection for each call to GetItemPropertiesCollection...
		protected virtual PropertyDescriptorCollection getItemPropertiesCollection(PropertyDescriptor[] listAccessors)
		{
			lock (_propertyDescriptors)
			{
				return new PropertyDescriptorCollection(_propertyDescriptors);
			}
			
		}

		// Implementation, ITypedList members
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// listAccessors is passed on but not used, so nested list requests get the same
			// descriptors as the top level.
			return getItemPropertiesCollection(listAccessors);
		}

		public String GetListName(PropertyDescriptor[] listAccessors)
		{
			// The name of T, e.g. "Customer" for TypedBindingList<Customer>.
			return typeof(T).Name;
		}

		public void AddProperty(PropertyDescriptor property)
		{
			lock (_propertyDescriptors)
			{
				int len = _propertyDescriptors.Length;
				// The array grows by one and the new descriptor is appended, so duplicates are
				// accepted and addition order is the reported order.
				Array.Resize<PropertyDescriptor>(ref _propertyDescriptors, _propertyDescriptors.Length + 1);
				_propertyDescriptors[len] = property;
			}

			if (PropertyAdded != null)
				PropertyAdded(property);

		}

        public void RemoveProperty(PropertyDescriptor property)
        {
            lock (_propertyDescriptors)
            {
                // Matching uses Equals, and then every entry that is the same instance as the
                // first match is dropped.
                PropertyDescriptor pdToRemove = _propertyDescriptors.FirstOrDefault(p => p.Equals(property)); 

                if (pdToRemove != null)
                {
                    List<PropertyDescriptor> lstPD = new List<PropertyDescriptor>();
                    for (int i = 0; i < _propertyDescriptors.Length; i++)
                    {
                        if (_propertyDescriptors[i] != pdToRemove)
                            lstPD.Add(_propertyDescriptors[i]);
                    }

                    _propertyDescriptors = lstPD.ToArray();
                }
            }

            // Raised even when nothing matched and the set is unchanged.
            if (PropertyRemoved != null)
                PropertyRemoved(property);

        }

        public PropertyDescriptor FindProperty(String name)
        {
			lock (_propertyDescriptors)
            {
                // Name comparison is case-sensitive, and the result is the first match or null.
                return _propertyDescriptors.FirstOrDefault(d => 0==string.Compare(d.Name, name, false));
            }
        }

        public event Action<PropertyDescriptor> PropertyAdded;
        public event Action<PropertyDescriptor> PropertyRemoved;
    }
}

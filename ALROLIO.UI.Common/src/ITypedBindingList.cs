using System;
using System.Collections;
using System.ComponentModel;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A binding list whose item properties (grid columns) are added and removed at run time.
	/// </summary>
	public interface ITypedBindingList : IList, ITypedList
	{
		void AddProperty(PropertyDescriptor property);

		void RemoveProperty(PropertyDescriptor property);

		PropertyDescriptor FindProperty(String name);

		event Action<PropertyDescriptor> PropertyAdded;

		event Action<PropertyDescriptor> PropertyRemoved;
	}
}

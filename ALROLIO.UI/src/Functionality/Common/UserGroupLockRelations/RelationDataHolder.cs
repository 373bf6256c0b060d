/*
 * Base class for grid rows that track, per column field name, a relation error and a selection
 * flag. Both are kept in string-keyed containers. A key that was never set reads as the type's
 * default: null for errors, false for selections. A null key throws on read and on write. The two
 * name constants give the property names, so builders can refer to these properties.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public abstract class RelationDataHolder
	{
		public RelationDataHolder.DataContainer<RelationError> RelationErrorsContainer
		{
			get { return _errorsContainer; }
		}

		public DataContainer<bool> RelationSelectionsContainer
		{
			get { return _selectionsContainer; }
		}

		public const string RelationErrorsContainerProperty = "RelationErrorsContainer";
		public const string RelationSelectionsContainerProperty = "RelationSelectionsContainer";

		private readonly DataContainer<RelationError> _errorsContainer = new DataContainer<RelationError>();

		private readonly DataContainer<bool> _selectionsContainer = new DataContainer<bool>();
		
		public class DataContainer<TData>
		{
			/// <summary>
			/// Lookups by a key not yet stored do not add an entry, so reading never grows the
			/// dictionary.
			/// </summary>
			public TData this[string key]
			{
				get
				{
					if (key == null)
					{
						throw new ArgumentNullException("key");
					}

					if (!_data.ContainsKey(key))
					{
						return default(TData);
					}

					return _data[key];
				}
				set
				{
					if (key == null)
					{
						throw new ArgumentNullException("key");
					}

					_data[key] = value;
				}
			}

			public void Clear()
			{
				_data.Clear();
			}
			
			private readonly Dictionary<string, TData> _data = new Dictionary<string, TData>();
		}
	}
}

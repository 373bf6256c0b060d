/*
 * A labelled scan result field that holds both the raw scanned string and a typed value. Text
 * shows the raw string, and a change to either value also raises a change notification for Text.
 */
using ALROLIO.Common;

namespace ALROLIO.UI.Functionality.Common.QrScanner
{
	public class ScanResultItem<TResult> : NotificationObject, IScanResultItem
	{
		private string _rawValue;
		private TResult _value;

		public ScanResultItem(string label)
		{
			Label = label;
		}

		public string Label { get; private set; }

		public virtual string Text => RawValue;

		public virtual string RawValue
		{
			get => _rawValue;
		    set
			{
				if (SetProperty(ref _rawValue, value))
					RaisePropertyChanged(nameof(Text));
			}
		}

		public virtual TResult Value
		{
			get { return _value; }
			set
			{
				if (SetProperty(ref _value, value))
					RaisePropertyChanged(nameof(Text));
			}
		}

		public virtual void Clear()
		{
			Value = default(TResult);
			RawValue = null;
		}
	}
}

/*
 * Base for parsing scanned QR text: a subclass supplies a case-insensitive pattern and ApplyMatch.
 * ApplyResult either fills the items from a match or clears all of them.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ALROLIO.Common;
using ZXing;

namespace ALROLIO.UI.Functionality.Common.QrScanner
{
	public abstract class ScanResultModel : NotificationObject
	{
		private readonly Regex _inputRegex;
		protected abstract void ApplyMatch(Match match);

	    public bool IsValid { get; private set; }

	    public abstract IEnumerable<IScanResultItem> Items { get; }
		
        protected ScanResultModel(string inputPattern)
	    {
	        _inputRegex = new Regex(inputPattern, RegexOptions.IgnoreCase);
	    }

		protected void Clear()
		{
		    foreach (var item in Items)
		        item.Clear();
		}

		public bool ApplyResult(Result result)
		{
		    // IsValid is reset first and set again only after ApplyMatch succeeds, so a failed
		    // scan cannot leave an earlier valid state in place.
		    IsValid = false;
            var match = _inputRegex.Match(result.Text);
			if (!match.Success)
			{
				Clear();
				return false;
			}

			try
			{
				ApplyMatch(match);
			}
			catch
			{
				Clear();
				return false;
			}

		    IsValid = true;
			return true;
		}
	}
}

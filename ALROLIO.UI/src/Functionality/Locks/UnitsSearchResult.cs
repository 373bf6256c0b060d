/*
 * Holds units found by a search, in a list created at construction that callers can fill but not
 * replace.
 */
namespace ALROLIO.UI.Functionality.Locks
{
    using System.Collections.Generic;

    using ALROLIO.Dal.Entities;

    class UnitsSearchResult
    {
        public UnitsSearchResult()
        {
            FoundUnits = new List<UnitSearchResultItem>();    
        }

        public IList<UnitSearchResultItem> FoundUnits { get; private set; }

    }
}

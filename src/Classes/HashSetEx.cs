/*
 * A list that adds an item only if it is not already present, matching by the given comparer or,
 * when that is null, by the list's default equality; these checks run only through a HashSetEx
 * reference, since Add and Contains hide the List methods rather than override them.
 */
namespace FileOrganiser.Classes
{
    /// <summary>
    /// A nice HashSetEx.
    /// </summary>
    public class HashSetEx<T> : System.Collections.Generic.List<T>
    {
	    public System.Collections.Generic.IEqualityComparer<T> comparer;
	    public HashSetEx(System.Collections.Generic.IEqualityComparer<T> ec) {
	        comparer = ec;
	    }
	
	    public new void Add(T item) {
	        if (Contains(item) == false) {
	            base.Add(item);
	        }
	    }

	    public new bool Contains(T item) {
	        if (comparer == null) {
	            return base.Contains(item);
	        }
	        // This scans every stored item, so each Add costs time in proportion to the count.
	        foreach(T obj in this) {
	            if (comparer.Equals(item, obj)) {
	                return true;
	            }
	        }
	        return false;
	    }
    }
}

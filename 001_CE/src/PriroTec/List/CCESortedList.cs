/*
 * A Hashtable subclass that adds nothing, so entries come back in hash order rather than sorted
 * order.
 */
using System.Collections;

namespace CE.PriroTec.List
{
	public class CCESortedList : System.Collections.Hashtable
	{
		public CCESortedList() : base()
		{
		}
	}
}

/*
 * Holds code/label pairs two ways: a Hashtable for lookup by key, and an ArrayList of keys in the
 * order they were added, which nothing sorts. Add fills both. A duplicate key throws in
 * Hashtable.Add before the list changes, so the two stay in step.
 */
using System.Collections;

namespace ObjMobile
{
    public class OCorrespondanceTable
    {
        public readonly Hashtable ByHash = new Hashtable();
        public readonly ArrayList Sorted = new ArrayList();

        public void Clear()
        {
            ByHash.Clear();
            Sorted.Clear();
        }

        public void Add(object Key, object Value)
        {
            ByHash.Add(Key, Value);
            Sorted.Add(Key);
        }

        public bool ContainsKey(string Key)
        {
            return ByHash.ContainsKey(Key);
        }
    }
}

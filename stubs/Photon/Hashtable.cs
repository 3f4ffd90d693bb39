// Stand-in for the Photon PUN client's ExitGames Hashtable: a dictionary whose indexer gives null for a missing key; not the real SDK.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { TryGetValue(key, out object value); return value; }
            set { base[key] = value; }
        }
    }
}

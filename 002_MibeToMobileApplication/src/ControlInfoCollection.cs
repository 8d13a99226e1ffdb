/*
 * Maps control ids to ControlInfo entries in a hashtable so that bounds can be looked up by id.
 * Entries with a null or empty id are dropped, and a repeated id keeps the entry added last.
 */
using System.Collections;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for ControlInfoCollection.
    /// </summary>
    public sealed class ControlInfoCollection
    {
        private Hashtable controls = new Hashtable(1000);

        public ControlInfoCollection()
        {
        }

        public void Add(ControlInfo ci)
        {
            if (ci == null)
                throw new System.ArgumentNullException("ci");

            if (!ci.IsValid())
                return;

            // A duplicate id replaces the stored entry instead of throwing, so the last definition
            // of an id wins.
            if (controls.ContainsKey(ci.Id))
            {
                controls[ci.Id] = ci;
                return; 
            }

            controls.Add(ci.Id, ci);
        }

        public ControlInfo this[string id]
        {
            // An unknown id yields null from the Hashtable. A null id also returns null instead of
            // throwing, unlike Contains.
            get
            {
                if (id != null)
                    return (ControlInfo)controls[id];

                return null;
            }
        }

        public bool Contains(string id)
        {
            if (id == null)
                throw new System.ArgumentNullException("id");

            return controls.ContainsKey(id);
        }

        public void Clear()
        {
            controls.Clear();
            controls = new Hashtable(1000);
        }
    }
}

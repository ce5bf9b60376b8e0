/*
 * A serializable message with type, sender, recipient and content of any type. The read-only ID is
 * set at construction from a new GUID as 32 hex digits without hyphens.
 */
using System;

namespace QuavaRo
{
    [Serializable]
    public class Nachricht
    {
        private string _ID;


        public string Nachrichtentyp { get; set; }
        public string Sender { get; set; }
        public string Empfaenger { get; set; }
        public Object Inhalt { get; set; }

        public Nachricht()
        {
            string ID = Guid.NewGuid().ToString();
            ID = ID.Replace("-", string.Empty);
            _ID = ID;
        }

        public string ID
        {
            get { return _ID; }
        }
    }
}

using System;

namespace QuavaRo
{
    /// <summary>
    /// Einsatz im Webportal, zu dem die Personen gesendet werden.
    /// </summary>
    public class Einsatz
    {
        public string ID { get; set; } = "";
        public string Bezeichnung { get; set; } = "";
        public DateTime Datum { get; set; }
    }
}

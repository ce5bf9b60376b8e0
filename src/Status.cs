/*
 * Holds a flat set of int counters, each behind a public property that reads and writes its own
 * private field with no checks or side effects. There is a headline group (PersonenGesamt,
 * PersonenAktuell, PersonenTransportiert, Maennlich, Weiblich), plus three parallel groups of
 * eight category counters with the suffixes Gesamt, Aktuell and Transportiert. No member derives
 * one counter from another, so callers must set every value and keep related counters in step.
 */
namespace QuavaRo
{
    /// <summary>
    /// With no constructor or initializers, a new instance has every counter at zero, the default
    /// for int.
    /// </summary>
    class Status
    {
        /// <summary>
        /// Nothing ties PersonenGesamt to PersonenAktuell plus PersonenTransportiert, or Maennlich
        /// plus Weiblich to any total, so each sum holds only if the caller keeps it.
        /// </summary>
        private int _PersonenGesamt;
        private int _PersonenAktuell;
        private int _PersonenTransportiert;
        private int _Maennlich;
        private int _Weiblich;

        /// <summary>
        /// The same eight categories appear in each of the three groups, in the same order: Kat1 to
        /// Kat4, KatTot, KatBetreuung, KatLeichtVerletzt and KatSchwerVerletzt. A new category
        /// needs a field and a property in all three groups.
        /// </summary>
        private int _PersonenKat1Gesamt;
        private int _PersonenKat2Gesamt;
        private int _PersonenKat3Gesamt;
        private int _PersonenKat4Gesamt;
        private int _PersonenKatTotGesamt;
        private int _PersonenKatBetreuungGesamt;
        private int _PersonenKatLeichtVerletztGesamt;
        private int _PersonenKatSchwerVerletztGesamt;

        /// <summary>
        /// Aktuell group, matching the Gesamt group field for field.
        /// </summary>
        private int _PersonenKat1Aktuell;
        private int _PersonenKat2Aktuell;
        private int _PersonenKat3Aktuell;
        private int _PersonenKat4Aktuell;
        private int _PersonenKatTotAktuell;
        private int _PersonenKatBetreuungAktuell;
        private int _PersonenKatLeichtVerletztAktuell;
        private int _PersonenKatSchwerVerletztAktuell;

        /// <summary>
        /// Transportiert group, matching the other two field for field.
        /// </summary>
        private int _PersonenKat1Transportiert;
        private int _PersonenKat2Transportiert;
        private int _PersonenKat3Transportiert;
        private int _PersonenKat4Transportiert;
        private int _PersonenKatTotTransportiert;
        private int _PersonenKatBetreuungTransportiert;
        private int _PersonenKatLeichtVerletztTransportiert;
        private int _PersonenKatSchwerVerletztTransportiert;


        /// <summary>
        /// Each setter stores the value as given, so negative numbers are accepted. An increment
        /// such as PersonenAktuell++ is a separate read and write, and is not atomic if several
        /// threads share one instance.
        /// </summary>
        public int PersonenGesamt { get => _PersonenGesamt; set => _PersonenGesamt = value; }
        public int PersonenAktuell { get => _PersonenAktuell; set => _PersonenAktuell = value; }
        public int PersonenTransportiert { get => _PersonenTransportiert; set => _PersonenTransportiert = value; }
        public int Maennlich { get => _Maennlich; set => _Maennlich = value; }
        public int Weiblich { get => _Weiblich; set => _Weiblich = value; }
        /// <summary>
        /// The category properties are not checked against the headline totals. For example,
        /// Kat1Gesamt 3 and Kat2Gesamt 2 can sit beside a PersonenGesamt of 4.
        /// </summary>
        public int PersonenKat1Gesamt { get => _PersonenKat1Gesamt; set => _PersonenKat1Gesamt = value; }
        public int PersonenKat2Gesamt { get => _PersonenKat2Gesamt; set => _PersonenKat2Gesamt = value; }
        public int PersonenKat3Gesamt { get => _PersonenKat3Gesamt; set => _PersonenKat3Gesamt = value; }
        public int PersonenKat4Gesamt { get => _PersonenKat4Gesamt; set => _PersonenKat4Gesamt = value; }
        public int PersonenKatTotGesamt { get => _PersonenKatTotGesamt; set => _PersonenKatTotGesamt = value; }
        public int PersonenKatBetreuungGesamt { get => _PersonenKatBetreuungGesamt; set => _PersonenKatBetreuungGesamt = value; }
        public int PersonenKatLeichtVerletztGesamt { get => _PersonenKatLeichtVerletztGesamt; set => _PersonenKatLeichtVerletztGesamt = value; }
        public int PersonenKatSchwerVerletztGesamt { get => _PersonenKatSchwerVerletztGesamt; set => _PersonenKatSchwerVerletztGesamt = value; }
        public int PersonenKat1Aktuell { get => _PersonenKat1Aktuell; set => _PersonenKat1Aktuell = value; }
        public int PersonenKat2Aktuell { get => _PersonenKat2Aktuell; set => _PersonenKat2Aktuell = value; }
        public int PersonenKat3Aktuell { get => _PersonenKat3Aktuell; set => _PersonenKat3Aktuell = value; }
        public int PersonenKat4Aktuell { get => _PersonenKat4Aktuell; set => _PersonenKat4Aktuell = value; }
        public int PersonenKatTotAktuell { get => _PersonenKatTotAktuell; set => _PersonenKatTotAktuell = value; }
        public int PersonenKatBetreuungAktuell { get => _PersonenKatBetreuungAktuell; set => _PersonenKatBetreuungAktuell = value; }
        public int PersonenKatLeichtVerletztAktuell { get => _PersonenKatLeichtVerletztAktuell; set => _PersonenKatLeichtVerletztAktuell = value; }
        public int PersonenKatSchwerVerletztAktuell { get => _PersonenKatSchwerVerletztAktuell; set => _PersonenKatSchwerVerletztAktuell = value; }
        public int PersonenKat1Transportiert { get => _PersonenKat1Transportiert; set => _PersonenKat1Transportiert = value; }
        public int PersonenKat2Transportiert { get => _PersonenKat2Transportiert; set => _PersonenKat2Transportiert = value; }
        public int PersonenKat3Transportiert { get => _PersonenKat3Transportiert; set => _PersonenKat3Transportiert = value; }
        public int PersonenKat4Transportiert { get => _PersonenKat4Transportiert; set => _PersonenKat4Transportiert = value; }
        public int PersonenKatTotTransportiert { get => _PersonenKatTotTransportiert; set => _PersonenKatTotTransportiert = value; }
        public int PersonenKatBetreuungTransportiert { get => _PersonenKatBetreuungTransportiert; set => _PersonenKatBetreuungTransportiert = value; }
        public int PersonenKatLeichtVerletztTransportiert { get => _PersonenKatLeichtVerletztTransportiert; set => _PersonenKatLeichtVerletztTransportiert = value; }
        /// <summary>
        /// This is the last property of the Transportiert group; when editing, keep the three
        /// groups' property lists aligned.
        /// </summary>
        public int PersonenKatSchwerVerletztTransportiert { get => _PersonenKatSchwerVerletztTransportiert; set => _PersonenKatSchwerVerletztTransportiert = value; }
    }
}

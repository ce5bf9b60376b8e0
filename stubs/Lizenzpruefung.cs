// Stand-in for the licence check: no key scheme and no licence server are available here,
// so every serial number is refused and the program stays in its unpaid mode (10 persons).
namespace QuavaRo
{
    static class Lizenzpruefung
    {
        public static bool SeriennummerPruefen(string serial)
        {
            return false;
        }
    }
}

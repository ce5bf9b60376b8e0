using System;
using System.IO;
using System.Text;

namespace QuavaRo
{
    /// <summary>
    /// Schreibt eine Tabelle als CSV-Datei mit ';' zwischen den Feldern.
    /// </summary>
    class CsvExport
    {
        public static void CsvSchreiben(string[,] daten, string datei)
        {
            StringBuilder sb = new StringBuilder();
            for (int reihe = 0; reihe < daten.GetLength(0); reihe++)
            {
                for (int spalte = 0; spalte < daten.GetLength(1); spalte++)
                {
                    if (spalte > 0)
                        sb.Append(";");
                    sb.Append(Feld(daten[reihe, spalte]));
                }
                sb.Append(Environment.NewLine);
            }
            File.WriteAllText(datei, sb.ToString());
        }

        /// <summary>
        /// Leere und fehlende Zellen bleiben leer; ein Feld mit ';', '"' oder Zeilenumbruch kommt in Anführungszeichen.
        /// </summary>
        private static string Feld(string wert)
        {
            if (string.IsNullOrEmpty(wert))
                return "";
            if (wert.IndexOfAny(new[] { ';', '"', '\r', '\n' }) >= 0)
                return "\"" + wert.Replace("\"", "\"\"") + "\"";
            return wert;
        }
    }
}

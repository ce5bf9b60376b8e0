/*
 * Writes timestamped log lines to the NewMessage subscribers, to the console and to Logging.txt in
 * Datastorage.WorkPath, and drops DEBUG entries. Debug, Error and Info only fix the type string
 * they pass to Log.
 */
using System;
using System.IO;

namespace QuavaRo
{
    class Logging
    {
        // Event
        public delegate void NewMessageHandler(string Message);
        public static event NewMessageHandler NewMessage;
        /// <summary>
        /// Shared by all callers, so that threads writing at the same time append to the file one
        /// after another.
        /// </summary>
        private static object LockObject = new object();
        protected static void OnNewMessage(string Message)
        {
            if(NewMessage != null)
                NewMessage(Message);
        }


        // Message vom Typ Debug
        public static void Debug(string Klasse, string Funktion, string Message)
        {
            Log("DEBUG", Klasse, Funktion, Message);
        }

        // Message vom Typ Error
        public static void Error(string Klasse, string Funktion, string Message)
        {
            Log("ERROR", Klasse, Funktion, Message);
        }

        // Message vom Typ Info
        public static void Info(string Klasse, string Funktion, string Message)
        {
            Log("INFO", Klasse, Funktion, Message);
        }

        // Logging Funktion
        public static void Log(string Typ, string Klasse, string Funktion, string Message)
        {
            // This is an exact, case-sensitive match, so Debug() output is dropped before any
            // formatting, event or file write.
            if (Typ.Equals("DEBUG"))
                return;

            try
            {
                // An entry looks like "time | ERROR | Multicast | Senden | text"; the event and
                // the console get it unchanged.
                string Eintrag = System.DateTime.Now.ToString() + " | " + Typ + " | " + Klasse + " | " + Funktion + " | " + Message;
                OnNewMessage(Eintrag);
                System.Console.WriteLine(Eintrag);

                // Empfangs-Threads und Oberfläche schreiben nacheinander, nicht gleichzeitig
                lock (LockObject)
                {
                    StreamWriter sw = new StreamWriter(Datastorage.WorkPath + @"\Logging.txt", true);     // true = appand es kommt nichts weg. So kann der Client gut mitlesen
                    // Line breaks become " /" and " \" only in the file, so each entry stays on
                    // one file line.
                    sw.WriteLine(Eintrag.Replace("\r", " /").Replace("\n", " \\"));
                    sw.Close();
                }
            }
            catch (Exception)
            {
                Console.WriteLine("Konnte nicht in Logfile schreiben");
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuavaRo.Tests
{
    /// <summary>
    /// Frischer Datenordner und leerer Datenbestand für jeden Test; Programmzustand zurückgesetzt.
    /// Die Ordner bleiben bis zum Ende stehen: Monos Dateidialog kehrt in den zuletzt benutzten zurück.
    /// </summary>
    public abstract class TestBasis : IDisposable
    {
        protected readonly string Ordner = Path.Combine(Path.GetTempPath(), "quavaro-test-" + Guid.NewGuid().ToString("N"));
        private readonly List<Form> formulare = new List<Form>();

        protected TestBasis()
        {
            Directory.CreateDirectory(Ordner);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Ordner);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Ordner);
            Datastorage.WorkPath = Path.Combine(Ordner, "QuavaRo");
            DatabaseApi.DatenbankAnlegen();
            Datastorage.Personen.Clear();
            Datastorage.Autonummer = 1;
            Datastorage.SerialValid = false;
            Datastorage.Serial = "";
            Datastorage.Sammelplatz = "SP1";
            Datastorage.Standort = Datastorage.Standorte.Eingang;
            Datastorage.Betriebsmodus = Datastorage.Betriebsmodi.Behandlungsplatz;
            Datastorage.Einsatz = null;
            Datastorage.Optionen = new Settings();
            Datastorage.Entschluesselungsfehler = false;
            Datastorage.NetzwerkClients.Clear();
            Datastorage.WebAPI = new Online();
            Properties.Settings.Default.Passwort = "geheim";
            Properties.Settings.Default.Online = false;
            Properties.Settings.Default.OnlineHost = "";
        }

        /// <summary>
        /// Öffnet das Hauptfenster wie beim Start; Fragen beim Laden beantworten die übergebenen Antworten.
        /// </summary>
        internal frmMain Hauptfenster(params Action<Form>[] antworten)
        {
            frmMain f = new frmMain();
            formulare.Add(f);
            using (new Dialoge(antworten))
                f.Show();
            Application.DoEvents();
            return f;
        }

        internal static Person NeuePerson(string nummer, string zeit = null, string sammelplatz = "SP1")
        {
            Person p = new Person() { Nummer = nummer, Name = "Name" + nummer, Vorname = "Vorname", Geschlecht = "m", Sichtungskategorie = "S II (gelb)", Intubiert = "false" };
            p.Eingaenge.Add(new Eingang() { Eingangzeit = zeit ?? DateTime.Now.AddMinutes(-10).ToString(), Sammelplatz = sammelplatz });
            return p;
        }

        /// <summary>
        /// Wartet mit laufender Nachrichtenschleife, bis die Bedingung gilt.
        /// </summary>
        internal static bool Warten(Func<bool> bedingung, int sekunden = 10)
        {
            DateTime ende = DateTime.Now.AddSeconds(sekunden);
            while (!bedingung())
            {
                if (DateTime.Now > ende)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        internal static T Feld<T>(object objekt, string name)
        {
            return (T)objekt.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objekt);
        }

        /// <summary>
        /// Ruft einen Handler des Formulars so auf, wie es der Klick des Benutzers täte.
        /// </summary>
        internal static void Handler(object objekt, string name, EventArgs e = null, object sender = null)
        {
            MethodInfo methode = objekt.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                methode.Invoke(objekt, methode.GetParameters().Length == 0 ? null : new object[] { sender ?? objekt, e ?? EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public virtual void Dispose()
        {
            foreach (Form f in formulare)
            {
                if (!f.IsDisposed)
                    f.Close();
                f.Dispose();
            }
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Beantwortet modale Dialoge (Meldungen, Eingaben, Dateidialoge des Programms) der Reihe nach,
    /// während das Programm in ShowDialog wartet; merkt sich den Titel jedes Dialogs und den Text
    /// jeder Meldung (Monos MessageBox hält ihn im Feld msgbox_text). Ein Dialog, der
    /// nach einer Meldung wieder oben liegt, bekommt die nächste Antwort.
    /// </summary>
    internal sealed class Dialoge : IDisposable
    {
        private readonly Queue<Action<Form>> antworten;
        private Form zuletzt;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 30 };
        public readonly List<string> Titel = new List<string>();
        public readonly List<string> Texte = new List<string>();

        public Dialoge(params Action<Form>[] antworten)
        {
            this.antworten = new Queue<Action<Form>>(antworten);
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null || dialog == zuletzt)
                return;
            zuletzt = dialog;
            Titel.Add(dialog.Text);
            Texte.Add(dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog) as string);
            if (antworten.Count > 0)
                antworten.Dequeue()(dialog);
            else
                dialog.DialogResult = DialogResult.Cancel;
        }

        public static Action<Form> Antwort(DialogResult ergebnis)
        {
            return f => f.DialogResult = ergebnis;
        }

        /// <summary>
        /// Schreibt den Text (oder im Dateidialog den Dateinamen) in das erste Eingabefeld und bestätigt.
        /// </summary>
        public static Action<Form> Eingabe(string text)
        {
            return f =>
            {
                Alle(f).First(c => c is TextBox || (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)).Text = text;
                Button ok = (Button)f.AcceptButton;
                f.BeginInvoke(new MethodInvoker(ok.PerformClick));
            };
        }

        public static IEnumerable<Control> Alle(Control c)
        {
            foreach (Control kind in c.Controls)
            {
                yield return kind;
                foreach (Control enkel in Alle(kind))
                    yield return enkel;
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}

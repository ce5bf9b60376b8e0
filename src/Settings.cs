/*
 * Holds the application's settings in private fields behind properties. Property setters change a
 * value silently, while the SetXxx methods change it and then raise the static SettingsChanged
 * event. Because the event is static, its subscribers hear about changes on any Settings instance
 * and cannot tell which one changed.
 */
namespace QuavaRo
{
    public class Settings
    {
        private string _StaatBundesland = "";
        private string _PrefixAutonummer = "";
        private string _Passwort = "";
        private string _OnlineBaseUrl = "";
        private string _OnlineBenutzer = "";
        private string _OnlinePasswort = "";
        private bool _OnlineAnwenden = false;

        public delegate void SettingsChangedHandler();
        /// <summary>
        /// Static, so one subscriber list is shared by all instances and lives as long as the
        /// application.
        /// </summary>
        public static event SettingsChangedHandler SettingsChanged;

        protected static void OnSettingsChanged()
        {
            // The event is null while nobody is subscribed; the check keeps the call from throwing
            // in that case.
            if (SettingsChanged != null)
            {
                SettingsChanged();
            }
        }

        public string StaatBundesland
        {
            get
            {
                return _StaatBundesland;
            }

            set
            {
                _StaatBundesland = value;
            }
        }

        public string PrefixAutonummer
        {
            get
            {
                return _PrefixAutonummer;
            }

            set
            {
                _PrefixAutonummer = value;
            }
        }

        public string Passwort
        {
            get
            {
                return _Passwort;
            }

            set
            {
                _Passwort = value;
            }
        }

        public string OnlineBaseUrl
        {
            get
            {
                return _OnlineBaseUrl;
            }

            set
            {
                _OnlineBaseUrl = value;
            }
        }

        public string OnlineBenutzer
        {
            get
            {
                return _OnlineBenutzer;
            }

            set
            {
                _OnlineBenutzer = value;
            }
        }

        public string OnlinePasswort
        {
            get
            {
                return _OnlinePasswort;
            }

            set
            {
                _OnlinePasswort = value;
            }
        }

        public bool OnlineAnwenden
        {
            get
            {
                return _OnlineAnwenden;
            }

            set
            {
                _OnlineAnwenden = value;
            }
        }

        /// <summary>
        /// Unlike assigning the StaatBundesland property, this raises SettingsChanged after storing
        /// the value; the other Set methods below work the same way.
        /// </summary>
        public void SetStaatBundesland(string StaatBundesland)
        {
            _StaatBundesland = StaatBundesland;
            OnSettingsChanged();
        }

        public void SetPrefixAutonummer(string PrefixAutonummer)
        {
            _PrefixAutonummer = PrefixAutonummer;
            OnSettingsChanged();
        }

        public void SetPasswort(string Passwort)
        {
            _Passwort = Passwort;
            OnSettingsChanged();
        }

        public void SetOnlineBaseUrl(string OnlineBaseUrl)
        {
            _OnlineBaseUrl = OnlineBaseUrl;
            OnSettingsChanged();
        }

        public void SetOnlineAnwenden(bool OnlineAnwenden)
        {
            _OnlineAnwenden = OnlineAnwenden;
            OnSettingsChanged();
        }
    }
}

/*
 * Serializable holder of game options: launch count, pseudo, password and an auto-connect flag.
 */
namespace LibMETIER.Options
{
    /// <summary>
    /// The attribute marks the private fields for .NET runtime serialization, so renaming them
    /// changes what that serialization writes.
    /// </summary>
    [System.Serializable]
    public class OptionsJeu
    {
        private int _nbLancements;
        private string _pseudo;
        private string _password;
        private bool _autoConnect;

        /// <summary>
        /// Defaults are zero launches, empty strings rather than null for pseudo and password, and
        /// AutoConnect true.
        /// </summary>
        public OptionsJeu()
        {
            _nbLancements = 0;
            _pseudo = "";
            _password = "";
            _autoConnect = true;
        }

        /// <summary>
        /// A plain counter with no bound check; any int is stored.
        /// </summary>
        public int NbLancements
        {
            get { return _nbLancements; }
            set { _nbLancements = value; }
        }

        /// <summary>
        /// Pseudo du joueur.
        /// </summary>
        public string Pseudo
        {
            get { return _pseudo; }
            set { _pseudo = value; }
        }

        /// <summary>
        /// Mot de passe du joueur.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Se connecte automatiquement au serveur.
        /// </summary>
        public bool AutoConnect
        {
            get { return _autoConnect; }
            set { _autoConnect = value; }
        }
    }
}

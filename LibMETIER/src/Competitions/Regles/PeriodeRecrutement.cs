/*
 * Describes one recruitment window of a competition. It holds the negotiation start, signature
 * start and end dates, the caps per contract type, the contract types without caps, and bytes for
 * renewal, trades and squad limits. A SQLite row stores the two contract collections as text. The
 * static Parse methods turn that text into a dictionary and a list, and the ParseBack methods
 * write them back in the same separator format. Empty text or a text reading 255 loads as null,
 * and null is written back as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    #region classe PeriodeRecrutement
    /// <summary>
    /// With the Serializable attribute, all fields are part of the serialized form, including the
    /// contract dictionary and list.
    /// </summary>
    [System.Serializable]
    public class PeriodeRecrutement
    {
        private Int32 _id;
        private Int32 _idPeriodeTheorique;
        private Int32 _idCompetition;
        private DateTime _dateDebutNegociations;
        private DateTime _dateDebutSignature;
        private DateTime _dateFin;
        /// <summary>
        /// Key is a contract type and value the maximum number of players allowed on it during the
        /// window, 255 when no cap was given; null when the stored text was empty or 255.
        /// </summary>
        private Dictionary<byte, byte> _limitesContratsPossibles;
        /// <summary>
        /// Contract types listed without a cap; null under the same empty-or-255 rule as the
        /// dictionary.
        /// </summary>
        private List<byte> _typesContratsSansLimites;
        private Byte _limitesNbJoueurs;
        private Byte _renouvellementAutorise;
        private Byte _tradesAutorises;
        private Byte _typePeriode;
        /// <summary>
        /// The single-row constructor gives 255 when the column is NULL.
        /// </summary>
        private Byte _limiteNbJoueursEffectif; // 255 si le champ est nul

        #region Constructeurs

        /// <summary>
        /// _id starts at 0 until the Id setter is used. The dictionary and list references are
        /// stored as given, so later changes the caller makes to them are visible through this
        /// object.
        /// </summary>
        public PeriodeRecrutement(Int32 id_competition, Int32 id_periode_theorique, DateTime date_debut_negociations, DateTime date_debut_signature, DateTime date_fin, Dictionary<byte, byte> limites_contrats_possibles, List<byte> contrats_sans_limites, byte limites_nb_joueurs, byte renouvellement_autorise, byte limite_nb_joueurs_effectif = 255, byte type_trades = 0, byte type_periode = 0)
        {
            _id = 0;
            _idCompetition = id_competition;
            _dateDebutNegociations = date_debut_negociations;
            _dateDebutSignature = date_debut_signature;
            _dateFin = date_fin;
            _limitesContratsPossibles = limites_contrats_possibles;
            _limitesNbJoueurs = limites_nb_joueurs;
            _typesContratsSansLimites = contrats_sans_limites;
            _renouvellementAutorise = renouvellement_autorise;
            _typePeriode = type_periode;
            _tradesAutorises = type_trades;
            _limiteNbJoueursEffectif = limite_nb_joueurs_effectif;
            _idPeriodeTheorique = id_periode_theorique;
        }

        /// <summary>
        /// Only limite_nb_joueurs_effectif is checked for NULL; a NULL in a date or byte column
        /// throws, is logged, and leaves later fields at their defaults. A NULL text column becomes
        /// an empty string through Convert.ToString, which the Parse methods then turn into null.
        /// </summary>
        public PeriodeRecrutement(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _dateDebutNegociations = LibMETIER.Dates.DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut_negociations"]));
                _dateDebutSignature = LibMETIER.Dates.DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut_signature"]));
                _dateFin = LibMETIER.Dates.DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
                _limitesContratsPossibles = ParseContratsPossibles(Convert.ToString(r["limites_contrats_possibles"]));
                _limitesNbJoueurs = Convert.ToByte(r["limites_nb_joueurs"]);
                _typesContratsSansLimites = ParseContratsSansLimites(Convert.ToString(r["limites_contrats_sans_limites"]));
                _typePeriode = Convert.ToByte(r["type_periode"]);
                _renouvellementAutorise = Convert.ToByte(r["renouvellement_autorise"]);
                _tradesAutorises = Convert.ToByte(r["trades_autorises"]);
                _limiteNbJoueursEffectif = r["limite_nb_joueurs_effectif"] is DBNull ? (byte)255 : Convert.ToByte(r["limite_nb_joueurs_effectif"]);
                _idPeriodeTheorique = Convert.ToInt32(r["id_periode_theorique"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region static pour créer les listes (ou pas)

        /// <summary>
        /// Entries are separated by ';' and are either "type" or "type,max". Example: "1,3;2;4,x;"
        /// gives {1:3, 2:255, 4:255}, and the trailing empty entry is skipped. Fields after the
        /// second are ignored. Byte.TryParse accepts surrounding spaces, so "1, 3" also parses. A
        /// repeated type makes Dictionary.Add throw, and a null text throws on the Length check.
        /// </summary>
        public static Dictionary<byte, byte> ParseContratsPossibles(string text)
        {
            int x = 0;

            if (text.Length == 0 || (int.TryParse(text, out x) && x == 255))
                return null;
            else
            {
                Dictionary<byte, byte> returned = new Dictionary<byte, byte>();
                string[] results = text.Split(';');

                for (int i = 0; i < results.Length; ++i)
                {
                    if (results[i].Length > 0)
                    {

                        string[] lim = results[i].Split(',');

                        if (lim.Length == 1)
                        {
                            // 1 seul chiffre = juste un contrat possible (LIBRE)
                            byte type = 255;
                            if (Byte.TryParse(lim[0], out type))
                            {
                                returned.Add(type, 255);
                            }
                        }
                        else
                        {
                            if (lim.Length >= 2)
                            {
                                // 2 champs séparés par un virgule
                                // type_contrat, nombre limites
                                // ex 1, 3
                                // 1 représente le type contrat dans le jeu
                                // et il y aura au maximum 3 joueurs avec ce type contrat pendant cette période

                                byte type = 255;
                                byte nb_max_joueurs = 255;

                                // A missing or non-byte cap, such as "x" or "300", falls back to
                                // 255, the same value the single-type form gets.
                                if (!Byte.TryParse(lim[1], out nb_max_joueurs))
                                {
                                    nb_max_joueurs = 255;
                                }

                                // If the type itself is not a byte, the whole entry is dropped,
                                // even when its cap parsed.
                                if (Byte.TryParse(lim[0], out type))
                                {
                                    returned.Add(type, nb_max_joueurs);
                                }
                            }
                        }
                    }
                }
                return returned;
            }
        }
        /// <summary>
        /// Uses the same ';' format but keeps only single-value entries: "1;2,5;3" gives [1, 3].
        /// Repeated types are kept, and entries that fail Byte.TryParse are dropped.
        /// </summary>
        public static List<byte> ParseContratsSansLimites(string text)
        {
            int x = 0;

            if (text.Length == 0 || (Int32.TryParse(text, out x) && x == 255))
                return null;
            else
            {
                List<byte> returned = new List<byte>();

                string[] results = text.Split(';');

                for (int i = 0; i < results.Length; ++i)
                {
                    if (results[i].Length > 0)
                    {
                        string[] lim = results[i].Split(',');
                        if (lim.Length == 1)
                        {
                            // 1 seul chiffre = juste un contrat possible (LIBRE)
                            byte type = 255;
                            if (Byte.TryParse(lim[0], out type))
                            {
                                returned.Add(type);
                            }
                        }
                    }
                }
                return returned;
            }
        }

        /// <summary>
        /// Writes each type followed by ';', e.g. [1, 3] gives "1;3;". Null and an empty list both
        /// give an empty string, which ParseContratsSansLimites reads back as null.
        /// </summary>
        public static string ParseContratsSansLimitesBack(List<byte> list)
        {
            System.Text.StringBuilder returned = new System.Text.StringBuilder();

            if (list != null)
            {
                foreach (var item in list)
                {
                    returned.Append(item + ";");
                }
            }
            return returned.ToString();
        }

        /// <summary>
        /// Writes "type,max;" per entry, e.g. {1:3, 2:255} gives "1,3;2,255;". An explicit 255 cap
        /// reads back as 255, so the dictionary round-trips, except that an empty dictionary comes
        /// back as null.
        /// </summary>
        public static string ParseBackContratsPossibles(Dictionary<byte, byte> contratsPossibles)
        {
            System.Text.StringBuilder returned = new System.Text.StringBuilder();
            if (contratsPossibles != null)
            {
                foreach (KeyValuePair<byte, byte> item in contratsPossibles)
                {
                    returned.Append(item.Key + "," + item.Value + ";");
                }
            }
            return returned.ToString();
        }

        #endregion

        #region Affichage
        /// <summary>
        /// Uses the invariant culture's short date pattern, so the text does not depend on the
        /// current culture. It shows only the negotiation start and the end date, not the signature
        /// start.
        /// </summary>
        public override string ToString()
        {
            return _dateDebutNegociations.ToString("d", System.Globalization.CultureInfo.InvariantCulture) + " - " + _dateFin.ToString("d", System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Getters & Setters
        public Int32 Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public Int32 IdCompetition
        {
            get { return _idCompetition;}
            set { _idCompetition = value; }
        }

        public Int32 IdPeriodeTheorique { get { return _idPeriodeTheorique; } }

        public DateTime DateDebutNegociations
        {
            get { return _dateDebutNegociations; }
            set { _dateDebutNegociations = value; }
        }
        public DateTime DateDebutSignature
        {
            get { return _dateDebutSignature; }
            set { _dateDebutSignature = value; }
        }
        public DateTime DateFin
        {
            get { return _dateFin; }
            set { _dateFin = value; }
        }
        public Dictionary<byte, byte> LimitesContratsPossibles
        {
            get { return _limitesContratsPossibles; }
            set { _limitesContratsPossibles = value; }
        }
        public Byte LimitesNbJoueurs
        {
            get { return _limitesNbJoueurs; }
            set { _limitesNbJoueurs = value; }
        }
        public List<byte> TypesDeContratsSansLimites
        {
            get { return _typesContratsSansLimites; }
            set { _typesContratsSansLimites = value; }
        }

        /// <summary>
        /// These bytes are returned exactly as loaded or passed in and have no setters.
        /// LimiteNbJoueursEffectif is 255 when the column was NULL or the argument was omitted.
        /// </summary>
        public byte TypePeriode { get { return _typePeriode; } }
        public byte Renouvellement { get { return _renouvellementAutorise; } }
        public byte Trades { get { return _tradesAutorises; } }
        public byte LimiteNbJoueursEffectif { get { return _limiteNbJoueursEffectif; } }
        #endregion
    }
    #endregion
}

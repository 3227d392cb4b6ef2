/*
 * Loads the editor's reference data from the current SQLite database into static lists. Each list
 * is paired with a map from database id to list position, so other code can find a record by id
 * without a query. Charger reads the colour table from XML, then countries, club and national
 * teams, players, coaches, towns and languages, in that order. Championships are loaded separately
 * by ChargerChampionnats. Countries and towns are re-sorted by name after reading, so their maps
 * point into name order. Each load replaces the previous lists and maps instead of merging into
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using System.Windows.Media;
using System.Collections;

using LibSVC.Competitions.Phases;
using DataEditor.SVC.Coachs; using DataEditor.SVC.Equipes; using DataEditor.SVC.Joueurs;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;

namespace DataEditor
{
    public class memoire_service
    {
        #region Variables

        private const string nomClasse = "memoire_service";

        /// <summary>
        /// Twenty-one colours, filled by ChargerCouleurs in file order; the entries keep their
        /// default value until Charger has run.
        /// </summary>
        public static Color[] ColorNotes = new Color[21];

        /// <summary>
        /// Indexed by country id; holds that country's position in the name-sorted ListePays, or -1
        /// when no country has that id.
        /// </summary>
        public static int[] CorrespondancePays;

        public static List<Pays> ListePays;
        public static List<Langue> ListeLangues;
        public static List<Ville> ListeVilles;
        /// <summary>
        /// Maps a town id to its position in the name-sorted ListeVilles.
        /// </summary>
        public static Hashtable CorrespondanceVilles;

        public static List<LibMETIER.Joueurs.Joueur> ListeJoueurs;
        /// <summary>
        /// Maps a player id to its position in ListeJoueurs.
        /// </summary>
        public static Hashtable CorrespondanceIdJoueurs;

        public static List<EquipeClub> ListeEquipeClub;
        /// <summary>
        /// Maps a club id to its position in ListeEquipeClub; positions start at 1 because slot 0
        /// holds an empty placeholder team.
        /// </summary>
        public static Hashtable CorrespondanceIdEquipeClub;

        public static List<EquipeNationale> ListeEquipeNationale;
        /// <summary>
        /// Maps a national team id to its position in ListeEquipeNationale, starting at 0 because
        /// there is no placeholder.
        /// </summary>
        public static Hashtable CorrespondanceIdEquipeNationale;

        public static List<LibMETIER.Coachs.Coach> ListeCoachs;
        public static Hashtable CorrespondanceIdCoachs;

        /// <summary>
        /// Indexed by championship id; holds the position in LChamp, or -1. ChargerChampionnats
        /// sizes it to 1000 entries.
        /// </summary>
        public static int[] CorrespondanceChampionnat;
        public static List<CompetitionClub> LChamp;

        /// <summary>
        /// Maps an international competition id to its position in LChampInternational.
        /// </summary>
        public static Hashtable CorrespondanceChampionnatInternational;
        public static List<CompetitionInternationale> LChampInternational;

        #endregion

        #region Diverses méthodes

        #region Chargement de la mémoire

        /// <summary>
        /// Rebuilds the club and national team lists and their id maps from DYN_equipe and
        /// DYN_equipe_nationale, in id order. The encryption flag is read once and passed to each
        /// club constructor. An exception is reported through calculs.Erreur and ends loading,
        /// leaving the rows read so far; Hashtable.Add throws on a repeated id, which ends loading
        /// in the same way.
        /// </summary>
        public static void ChargerEquipeClub(SQLiteConnection connev)
        {
            try
            {
                // est-ce que les données dans la base sont codées?
                bool is_crypted = Connexion_Bdd.IsDatabaseCrypted(connev);

                // clubs
                CorrespondanceIdEquipeClub = new Hashtable();
                ListeEquipeClub = new List<EquipeClub>();
                // Slot 0 is an empty placeholder, so cpt starts at 1: a first row with id 7 goes
                // to index 1, and the map records 7 mapped to 1.
                ListeEquipeClub.Add(new EquipeClub());
                int cpt = 1;
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_equipe ORDER BY id_equipe ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            ListeEquipeClub.Add(new EquipeClub(reader, connev, is_crypted));
                            CorrespondanceIdEquipeClub.Add(Convert.ToInt32(reader["id_equipe"]), cpt);
                            cpt++;
                        }

                        reader.Close();
                    }
                }

                // nationales
                CorrespondanceIdEquipeNationale = new Hashtable();
                ListeEquipeNationale = new List<EquipeNationale>();
                cpt = 0;
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_equipe_nationale ORDER BY id_equipe ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            EquipeNationale equipe = new EquipeNationale(reader, connev);
                            ListeEquipeNationale.Add(equipe);

                            // The country is resolved before the names are checked, because a name
                            // shorter than two characters is replaced by the country's name.
                            equipe.PaysAssocie = SVC.PaysSVC.Pays_SVC.GetPaysFromId(equipe.PaysId);

                            if (equipe.NomCourtEquipe.Length <= 1) equipe.NomCourtEquipe = equipe.PaysAssocie.NomPays;
                            if (equipe.NomEquipe.Length <= 1) equipe.NomEquipe = equipe.PaysAssocie.NomPays;
                            CorrespondanceIdEquipeNationale.Add(Convert.ToInt32(reader["id_equipe"]), cpt);
                            cpt++;
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                calculs.Erreur("Memoire_service, ChargerEquipeClub, " + ex.Message);
            }
        }

        /// <summary>
        /// Reloads every player that Joueurs_DAO returns as of the current time, sets each one up
        /// through Joueurs_SVC and attaches it to its club. Clearing the old list also empties it
        /// for any other code still holding that reference, before a new list replaces it.
        /// </summary>
        public static void ChargerJoueurs(SQLiteConnection connev)
        {
            try
            {
                if (ListeJoueurs != null)
                {
                    ListeJoueurs.Clear();
                }
                ListeJoueurs = new List<LibMETIER.Joueurs.Joueur>();

                CorrespondanceIdJoueurs = new Hashtable();

                int cpt = 0;

                var joueurs = LibDAO.Joueurs.Joueurs_DAO.RechercherTousLesJoueurs(DateTime.Now, true, true);
                foreach (var joueur in joueurs)
                {
                    // Null entries are skipped without taking a position, so map values stay equal
                    // to list indexes.
                    if (joueur != null)
                    {
                        Joueurs_SVC.InstancierJoueur(joueur);

                        ListeJoueurs.Add(joueur);
                        CorrespondanceIdJoueurs.Add(joueur.EtatCivil.IdJoueur, cpt);

                        Joueurs_SVC.AjouterJoueurDansEquipeClub(joueur.EtatCivil.IdEquipe, joueur.EtatCivil.IdJoueur);

                        cpt++;
                    }
                }
            }
            catch (Exception ex)
            {
                calculs.Erreur("Memoire_service, ChargerJoueurs, " + ex.Message);
            }
        }

        /// <summary>
        /// Reloads coaches from DYN_coach in id order and keeps only those whose equipe_id is found
        /// by Equipes_SVC.RechercherEquipeClubParId; each kept coach is also attached to that club.
        /// Skipped rows do not advance cpt, so map values stay equal to list indexes.
        /// </summary>
        public static void ChargerCoachs(SQLiteConnection connev)
        {
            try
            {
                if (ListeCoachs != null)
                {
                    ListeCoachs.Clear();
                }
                ListeCoachs = new List<LibMETIER.Coachs.Coach>();
                CorrespondanceIdCoachs = new Hashtable();

                // est-ce que les données dans la base sont codées?
                bool is_crypted = Connexion_Bdd.IsDatabaseCrypted(connev);

                int cpt = 0;
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_coach ORDER BY id_coach ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            if (Equipes_SVC.RechercherEquipeClubParId(Convert.ToInt32(reader["equipe_id"])) != null)
                            {
                                ListeCoachs.Add(new LibMETIER.Coachs.Coach(reader, connev, DateTime.Now, is_crypted));
                                CorrespondanceIdCoachs.Add(Convert.ToInt32(reader["id_coach"]), cpt);
                                Coachs_SVC.AjouterCoachDansEquipeClub(Convert.ToInt32(reader["equipe_id"]), Convert.ToInt32(reader["id_coach"]));
                                cpt++;
                            }
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                calculs.Erreur("Memoire_service, ChargerCoachs, " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the club competitions, loading each one's phases through Phases_SVC before
        /// storing it, and the international competitions, each with its id map. A championship id
        /// of 1000 or more falls outside the fixed array and throws, which ends loading at that row
        /// and reports the error through calculs.Erreur.
        /// </summary>
        public static void ChargerChampionnats(SQLiteConnection connev)
        {
            try
            {
                bool is_crypted = Connexion_Bdd.IsDatabaseCrypted(connev);

                // Championnats
                LChamp = new List<CompetitionClub>();
                CorrespondanceChampionnat = new int[1000];
                for (int i = 0; i < CorrespondanceChampionnat.Length; i++)
                {
                    CorrespondanceChampionnat[i] = -1;
                }


                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_championnat ORDER BY id ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {
                        int cpt = 0;
                        while (reader.Read())
                        {
                            CompetitionClub CompetitionClub = new CompetitionClub(reader, connev, (Int16)2018, is_crypted);

                            Phases_SVC.ChargerLesPhasesDeLaCompetition(CompetitionClub);

                            LChamp.Add(CompetitionClub);
                            CorrespondanceChampionnat[Convert.ToInt32(reader["id"])] = cpt;
                            cpt++;
                        }

                        reader.Close();
                    }
                }

                // Championnats internationaux
                CorrespondanceChampionnatInternational = new Hashtable();
                LChampInternational = new List<CompetitionInternationale>();

                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_championnat_international ORDER BY id ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {
                        int cpt = 0;
                        while (reader.Read())
                        {
                            LChampInternational.Add(new CompetitionInternationale(reader, connev));
                            CorrespondanceChampionnatInternational.Add(Convert.ToInt32(reader["id"]), cpt);
                            cpt++;
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                calculs.Erreur("Erreur mise en mémoire des Championnat" + ex.Message);
            }
        }



        /// <summary>
        /// Reads all countries, names them from MainWindow.RM, sorts them by name, then rebuilds
        /// ListePays and CorrespondancePays in that order. The array is first sized to the row
        /// count and grown when an id does not fit. Example: ids 1, 2 and 5 give a length of 3; id
        /// 5 grows it to 6, slots 3 to 5 are set to -1, and slot 5 then gets its sorted position.
        /// </summary>
        public static void ChargerPays(SQLiteConnection connev)
        {
            try
            {
                int max_pays = 0;
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT COUNT(*) FROM DYN_pays", connev))
                {
                    max_pays = Convert.ToInt32(cmde.ExecuteScalar());
                    CorrespondancePays = new int[max_pays];
                }


                ListePays = new List<Pays>();
                List<KeyValuePair<int, Pays>> paysLus = new List<KeyValuePair<int, Pays>>();
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_pays ORDER BY id ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {
                        int cpt = 0;

                        for (int i = 0; i < CorrespondancePays.Length; i++)
                        {
                            CorrespondancePays[i] = -1;
                        }
                        while (reader.Read())
                        {
                            Pays pays = new Pays(reader, connev, false);

                            // GetString returns null for a missing key, so each name falls back:
                            // the country name to its abbreviation, and both nationality forms to
                            // the country name. Keys come from the abbreviation, for example XYZ
                            // gives PAYS_XYZ, NATION_XYZ and NATION_XYZ_1.
                            pays.NomPays = MainWindow.RM.GetString("PAYS_" + pays.Abrev);
                            pays.NationaliteMasculine = MainWindow.RM.GetString("NATION_" + pays.Abrev);
                            pays.NationaliteFeminine = MainWindow.RM.GetString("NATION_" + pays.Abrev + "_1");

                            if (pays.NomPays == null) pays.NomPays = pays.Abrev;
                            if (pays.NationaliteMasculine == null) pays.NationaliteMasculine = pays.NomPays;
                            if (pays.NationaliteFeminine == null) pays.NationaliteFeminine = pays.NomPays;

                            ListePays.Add(pays);
                            paysLus.Add(new KeyValuePair<int, Pays>(Convert.ToInt32(reader["id"]), pays));
                            cpt++;
                        }

                        reader.Close();
                    }
                }
                // The list built while reading is discarded and refilled from the sorted pairs, so
                // positions in CorrespondancePays follow name order, not id order.
                paysLus.Sort((a, b) => Comparaisons.ComparaisonPays.TrierPaysParNomAsc(a.Value, b.Value));
                ListePays.Clear();
                for (int i = 0; i < paysLus.Count; i++)
                {
                    if (paysLus[i].Key >= CorrespondancePays.Length)
                    {
                        int ancienneTaille = CorrespondancePays.Length;
                        Array.Resize(ref CorrespondancePays, paysLus[i].Key + 1);
                        for (int j = ancienneTaille; j < CorrespondancePays.Length; j++) CorrespondancePays[j] = -1;
                    }
                    ListePays.Add(paysLus[i].Value);
                    CorrespondancePays[paysLus[i].Key] = i;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Probleme pour charger les pays,");
            }
        }

        /// <summary>
        /// Same read, sort by name and reindex sequence as ChargerPays, with the id map kept in a
        /// Hashtable. The map is filled in read order, then cleared and refilled after the sort.
        /// Assigning through the indexer overwrites a repeated id instead of throwing, so the later
        /// entry wins.
        /// </summary>
        public static void ChargerVilles(SQLiteConnection connev)
        {
            try
            {

                bool is_crypted = Connexion_Bdd.IsDatabaseCrypted(connev);

                ListeVilles = new List<Ville>();
                List<KeyValuePair<int, Ville>> villesLues = new List<KeyValuePair<int, Ville>>();
                CorrespondanceVilles = new Hashtable();
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_ville ORDER BY id ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {
                        int cpt = 0;
                        while (reader.Read())
                        {
                            Ville ville = new Ville(reader, is_crypted);


                            CorrespondanceVilles[Convert.ToInt32(reader["id"])] = cpt;
                            ListeVilles.Add(ville);
                            villesLues.Add(new KeyValuePair<int, Ville>(Convert.ToInt32(reader["id"]), ville));
                            cpt++;
                        }

                        reader.Close();
                    }
                }
                villesLues.Sort((a, b) => Comparaisons.ComparaisonVilles.TrierPaysParNomAsc(a.Value, b.Value));
                ListeVilles.Clear();
                CorrespondanceVilles.Clear();
                for (int i = 0; i < villesLues.Count; i++)
                {
                    ListeVilles.Add(villesLues[i].Value);
                    CorrespondanceVilles[villesLues[i].Key] = i;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Probleme pour charger les villes,");

            }
        }

        /// <summary>
        /// Loads languages in id order, with no id map. A language whose stored name is empty takes
        /// the localized LANGUE_ string for its abbreviation, which is null when that key is
        /// missing.
        /// </summary>
        public static void ChargerLangues(SQLiteConnection connev)
        {
            try
            {
                ListeLangues = new List<Langue>();
                using (SQLiteCommand cmde = new SQLiteCommand("SELECT * FROM DYN_langue ORDER BY id ASC", connev))
                {
                    using (SQLiteDataReader reader = cmde.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            Langue langue = new Langue(reader, connev);

                            if (langue.NomLangue.Length == 0) langue.NomLangue = MainWindow.RM.GetString("LANGUE_" + langue.Abrev);

                            ListeLangues.Add(langue);
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "memoire_service > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fills ColorNotes from the first Couleurs element with id 1 in includes\couleur.xml, a
        /// relative path resolved against the current working directory. There is no try block, so
        /// a missing or malformed file throws into Charger and skips all database loading there.
        /// </summary>
        private static void ChargerCouleurs()
        {
            System.Xml.XPath.XPathDocument LeFichier = new System.Xml.XPath.XPathDocument("includes\\couleur.xml");
            System.Xml.XPath.XPathNavigator navigator = LeFichier.CreateNavigator();

            System.Xml.XPath.XPathNodeIterator iterator;
            string expression = "//Couleurs[@id='1']";
            iterator = navigator.Select(navigator.Compile(expression));
            if (iterator.Count != 0)
            {
                int num = 0;
                // Couleurs[@id=1]
                iterator.MoveNext();
                // premiere couleur
                iterator.Current.MoveToFirstChild();
                // MoveToNext runs before each read, so the first child reached by MoveToFirstChild
                // is not read; the 21 colours come from the siblings after it.
                while (num < 21)
                {
                    iterator.Current.MoveToNext();
                    string val = System.Convert.ToString(iterator.Current.Value);
                    string R, V, B;
                    // The first six characters of each value are read as hex pairs for red, green
                    // and blue; for example 1E90FF gives 30, 144 and 255. A value shorter than six
                    // characters makes Substring throw.
                    R = System.Convert.ToString(val.Substring(0, 2));
                    V = System.Convert.ToString(val.Substring(2, 2));
                    B = System.Convert.ToString(val.Substring(4, 2));

                    Color color;
                    int r = Int32.Parse(R, System.Globalization.NumberStyles.HexNumber);
                    int v = int.Parse(V, System.Globalization.NumberStyles.HexNumber);
                    int b = int.Parse(B, System.Globalization.NumberStyles.HexNumber);
                    color = calculs.ConvertDrawingToMediaColor(System.Drawing.Color.FromArgb(r, v, b));
                    ColorNotes[num] = color;
                    num++;
                }
            }
        }

        /// <summary>
        /// Runs the loaders in a fixed order on one connection: countries, teams, players, coaches,
        /// towns, then languages. Each loader catches its own errors, so a failing step does not
        /// stop the later ones. An exception from ChargerCouleurs or from getting the connection
        /// skips all the rest and is reported through calculs.Erreur.
        /// </summary>
        public static void Charger()
        {
            try
            {
                ChargerCouleurs();

                DatabaseInfos ConnectionEtInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                ChargerPays(ConnectionEtInfos.Item1);
                ChargerEquipeClub(ConnectionEtInfos.Item1);
                ChargerJoueurs(ConnectionEtInfos.Item1);
                ChargerCoachs(ConnectionEtInfos.Item1);
                ChargerVilles(ConnectionEtInfos.Item1);
                ChargerLangues(ConnectionEtInfos.Item1);

                // The connection is closed only when the second item of the connection info is
                // true; otherwise it is left open.
                if (ConnectionEtInfos.Item2) ConnectionEtInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                calculs.Erreur("memoire_service, Charger, " + ex.Message);
            }
        }

        #endregion

        #endregion
    }
}

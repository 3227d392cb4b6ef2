/*
 * Keeps a player's fatigue and form together with the morale factors and affinities that concern
 * them, and derives a bounded morale score from those factors. The reader constructor copies the
 * scalar values from the current row. When asked and given a connection, it also runs two queries
 * keyed on the player id to fill both lists. Otherwise the lists start empty and can be extended
 * through the Set methods, which the lookups and the morale computation then read through the
 * public properties.
 */
using LibMETIER.Joueurs.Morals;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMETIER.Humains.Affinites;
using LibMETIER.Coachs;
using LibMETIER.Humains;

namespace LibMETIER.Joueurs
{
    public class JoueurEtat
    {
        int joueur_id;
        float _fatigue;
        float _forme;
        List<FacteurMoral> _listeFacteurs;
        List<Affinite> _listeDAffinites;

        /// <summary>
        /// Creates both lists up front so the Set methods, affinity lookups and GetMoralJoueur work
        /// on a player built in code without the database.
        /// </summary>
        public JoueurEtat()
        {
            _listeFacteurs = new List<FacteurMoral>();
            _listeDAffinites = new List<Affinite>();
        }

        /// <summary>
        /// The reader must be positioned on a row holding joueur_id, forme and fatigue; with
        /// charger_listes false or no connection only those three values are read and both lists
        /// stay empty.
        /// </summary>
        public JoueurEtat(SQLiteDataReader r, SQLiteConnection connev, bool charger_listes = true)
        {
            try
            {
                // Read first because both follow-up queries filter on this id.
                joueur_id = Convert.ToInt32(r["joueur_id"]);
                _forme = Convert.ToSingle(r["forme"]);
                _fatigue = Convert.ToSingle(r["fatigue"]);
                _listeFacteurs = new List<FacteurMoral>();
                _listeDAffinites = new List<Affinite>();

                if (charger_listes && connev != null)
                {
                    string requete = "SELECT * FROM DYN_joueur_moral WHERE id_joueur=@id_joueur";

                    using (SQLiteCommand c = new SQLiteCommand(requete, connev))
                    {
                        c.Parameters.AddWithValue("@id_joueur", joueur_id);
                        using (SQLiteDataReader r2 = c.ExecuteReader())
                        {
                            while (r2.Read())
                            {
                                _listeFacteurs.Add(FacteurMoral.InstancierFacteurMoral(r2));
                            }
                            r2.Close();
                        }
                    }

                    // Keeps only affinities where this player is the one who likes; the
                    // entity-type filter excludes rows of other kinds of entity that share the
                    // same numeric id.
                    string requete2 = "SELECT * FROM DYN_affinite WHERE id_entite_qui_aime=@id_joueur AND type_entite_qui_aime=@type_entite";

                    using (SQLiteCommand c = new SQLiteCommand(requete2, connev))
                    {
                        c.Parameters.AddWithValue("@id_joueur", joueur_id);
                        c.Parameters.AddWithValue("@type_entite", (Int32)TypeEntiteDeLHumain.Joueur);
                        using (SQLiteDataReader r2 = c.ExecuteReader())
                        {
                            while (r2.Read())
                            {
                                _listeDAffinites.Add(Affinite.RetournerUneInstanceDAffinite(r2));
                            }
                            r2.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the failure with class and method name and does not rethrow, so the caller
                // gets back a partly filled object instead of an exception.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Appends rather than replaces, so passing the same list twice duplicates its entries; a
        /// null argument is ignored.
        /// </summary>
        public void SetFacteursMoral(List<FacteurMoral> facteurs)
        {
            if (facteurs != null) _listeFacteurs.AddRange(facteurs);
        }


        public void SetAffinites(List<Affinite> affinites)
        {
            if (affinites != null) _listeDAffinites.AddRange(affinites);
        }

        public Affinite EstCeQueLeJoueurApprecieCeJoueur(Joueur joueur)
        {
            return EstCeQueLeJoueurApprecieCeJoueur(joueur.EtatCivil.IdJoueur);
        }

        public Affinite EstCeQueLeJoueurApprecieCeJoueur(int id_joueur)
        {
            // Returns the first AffiniteJoueurJoueur aimed at that id, or null when none exists;
            // with several matches, list order decides.
            return ListeDAffinites.Where(u => u is AffiniteJoueurJoueur && u.IdPersonneAimee == id_joueur).FirstOrDefault();
        }

        public Affinite EstCeQueLeJoueurApprecieCeCoach(LibMETIER.Coachs.Coach coach)
        {
            return EstCeQueLeJoueurApprecieCeCoach(coach.IdCoach);
        }


        public Affinite EstCeQueLeJoueurApprecieCeCoach(int id_coach)
        {
            // Same search restricted to AffiniteJoueurCoach entries, so a player and a coach
            // sharing an id are not confused.
            return ListeDAffinites.Where(u => u is AffiniteJoueurCoach && u.IdPersonneAimee == id_coach).FirstOrDefault();
        }

        /// <summary>
        /// Starts from a base of 65, adds factors with SigneFacteur 0, subtracts those with
        /// SigneFacteur 1, ignores any other sign, then clamps to 0..100. For example, positives 20
        /// and 10 with one negative of 50 give 65 + 30 - 50 = 45, while a single positive of 50
        /// gives 115, clamped to 100.
        /// </summary>
        public double GetMoralJoueur()
        {
            double moral = 65;

            double valeur_facteurs_positifs_sur_joueur = ListeFacteursMoral.Where(u => u.SigneFacteur == 0).Sum(u => u.ValeurFacteur);
            double valeur_facteurs_negatifs_sur_joueur = ListeFacteursMoral.Where(u => u.SigneFacteur == 1).Sum(u => u.ValeurFacteur);

            moral += (valeur_facteurs_positifs_sur_joueur - valeur_facteurs_negatifs_sur_joueur);

            if (moral < 0) moral = 0;
            else if (moral > 100) moral = 100;

            return moral;
        }

        /// <summary>
        /// Id Joueur
        /// </summary>
        public int IdJoueur
        {
            get
            {
                return joueur_id;
            }

            set
            {
                joueur_id = value;
            }
        }

        /// <summary>
        /// Fatigue physique du joueur
        /// </summary>
       public float Fatigue
        {
            get
            {
                return _fatigue;
            }

            set
            {
                _fatigue = value;
            }
        }

        public float Forme
        {
            get
            {
                return _forme;
            }

            set
            {
                _forme = value;
            }
        }

        public List<FacteurMoral> ListeFacteursMoral
        {
            get
            {
                return _listeFacteurs;
            }

            set
            {
                _listeFacteurs = value;
            }
        }

        public List<Affinite> ListeDAffinites
        {
            get
            {
                return _listeDAffinites;
            }

            set
            {
                _listeDAffinites = value;
            }
        }
    }
}

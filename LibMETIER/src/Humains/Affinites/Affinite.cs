/*
 * Models a scored relationship between two entities, each identified by a type code and an id. A
 * factory reads a database row and picks the subclass from the pair of type codes. Values change
 * through subclass-specific progression, a shared decay toward 30, and bounded positive or
 * negative impacts. The ValeurAffinite setter caps every write at 100.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Equipes;

namespace LibMETIER.Humains.Affinites
{
    /// <summary>
    /// Définit la structure d'une affinité.    
    /// </summary>
    public abstract class Affinite
    {
        // type_entite_qui_aime / type_entite_aimee de DYN_affinite.
        public enum TypePersonne : byte { Joueur = 1, Coach = 2, Ville = 3, Equipe = 4 }

        private const string nomClasse = "Affinite";

        /// <summary>
        /// Assigns the backing fields directly, so a valeur_affinite above 100 is not capped here,
        /// unlike writes through ValeurAffinite.
        /// </summary>
        public Affinite(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee)
        {
            _valeurAffinite = valeur_affinite;
            _typeAffinite = type_affinite;
            _typePersonneQuiAime = type_personne_qui_aime;
            _typePersonneAimee = type_personne_aimee;
            _idPersonneQuiAime = id_personne_qui_aime;
            _idPersonneAimee = id_personne_aimee;
        }

        /// <summary>
        /// Reads one row of the affinity table. If a column is missing or fails conversion, the
        /// exception is logged and the object keeps the fields read so far, with zero for the rest.
        /// </summary>
        public Affinite(SQLiteDataReader r)
        {
            try
            {
                _idPersonneQuiAime = Convert.ToInt32(r["id_entite_qui_aime"]);
                _idPersonneAimee = Convert.ToInt32(r["id_entite_aimee"]);

                _typePersonneQuiAime = Convert.ToByte(r["type_entite_qui_aime"]);
                _typePersonneAimee = Convert.ToByte(r["type_entite_aimee"]);

                _typeAffinite = Convert.ToByte(r["type_aff"]);
                _valeurAffinite = Convert.ToByte(r["niveau"]);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Modifie la valeur de l'affinité avec une formule propre a chacune des affinités.
        /// </summary>
        public virtual void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
            
        }

        /// <summary>
        /// Les affinités se détériorent avec le temps, sans descendre sous 30.
        /// </summary>
        /// <param name="nombre_entrainement">Nombre d'entrainements écoulés.</param>
        public virtual void FaireRegresserLAffinite(int nombre_entrainement = 1)
        {
            // Applies one decay step per elapsed training. The step, 14.425·e^(−0.018·v), shrinks
            // as the value grows and is rounded by Convert.ToByte: at v=50 it is 5.87, rounded to
            // 6, so 50 becomes 44.
            for (int i = 0; i < nombre_entrainement; i++)
            {
                // Values at or below 30 are left untouched, so decay never lowers a value that
                // already starts under the floor.
                if (ValeurAffinite > 30)
                {
                    double delta_liking = 14.425 * Math.Exp(-0.018 * ValeurAffinite);

                    ValeurAffinite -= Convert.ToByte(delta_liking);

                    // At v=31 the step is about 8.26, rounded to 8, which gives 23; this line
                    // lifts the result back to 30.
                    if (ValeurAffinite < 30) ValeurAffinite = 30;
                }
            }
        }

        /// <summary>
        /// Retourner un elem du bon type
        /// </summary>
        public static Affinite RetournerUneInstanceDAffinite(SQLiteDataReader r)
        {
            // Returns null when the type pair matches no branch (for instance coach–town or
            // team–team) or when reading the type columns fails, so callers must handle null.
            // Mixed pairs match in either order, so a coach liking a player and a player liking a
            // coach both give AffiniteJoueurCoach.
            Affinite retour = null;

            try
            {
                byte type_entite_qui_aime = Convert.ToByte(r["type_entite_qui_aime"]);
                byte type_entite_aimee = Convert.ToByte(r["type_entite_aimee"]);

                // The numeric codes are those of TypePersonne.
                if (type_entite_qui_aime == 1 && type_entite_aimee == 1) // joueur joueur
                {
                    retour = new AffiniteJoueurJoueur(r);
                }
                else if ((type_entite_qui_aime == 1 && type_entite_aimee == 2) ||
                    (type_entite_qui_aime == 2 && type_entite_aimee == 1)) // joueur coach
                {
                    retour = new AffiniteJoueurCoach(r);
                }
                else if ((type_entite_qui_aime == 1 && type_entite_aimee == 4) ||
                    (type_entite_qui_aime == 4 && type_entite_aimee == 1)) // joueur equipe
                {
                    retour = new AffiniteJoueurEquipe(r);
                }
                else if (type_entite_qui_aime == 2 && type_entite_aimee == 2)  // coach coach
                {
                    retour = new AffiniteCoachCoach(r);
                }
                else if ((type_entite_qui_aime == 1 && type_entite_aimee == 3) ||
                    (type_entite_qui_aime == 3 && type_entite_aimee == 1)) // joueur ville
                {
                    retour = new AffiniteJoueurVille(r);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Affinite > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RetournerUneInstanceDAffinite"));
            }

            return retour;
        }

        /// <summary>
        /// Infliger un impact negatif à cette affinité.
        /// </summary>
        /// <param name="valeur_impact">Valeur retirée à l'affinité.</param>
        public void ImpactNegatif(int valeur_impact)
        {
            // Floors at zero instead of letting the byte wrap: a value of 10 with an impact of 25
            // gives 0.
            if (ValeurAffinite >= valeur_impact) ValeurAffinite -= (byte)valeur_impact;
            else ValeurAffinite = 0;
        }

        /// <summary>
        /// Infliger un impact positif à cette affinité.
        /// </summary>
        /// <param name="valeur_impact">Valeur ajoutée à l'affinité.</param>
        public void ImpactPositif(int valeur_impact)
        {
            // The sum is computed as an int, so it cannot wrap before the comparison; anything
            // reaching 100 is capped, e.g. 90 + 15 gives 100.
            if (ValeurAffinite + valeur_impact >= 100) ValeurAffinite = 100;
            else ValeurAffinite += (byte)valeur_impact;
        }

        #region encapsulation fields
        private byte _typeAffinite; public byte TypeAffinite { get { return _typeAffinite; } }
        private byte _valeurAffinite;
        /// <summary>
        /// Every write, including the compound assignments in this class and its subclasses, is
        /// capped at 100; no lower bound is enforced here.
        /// </summary>
        public byte ValeurAffinite { get { return _valeurAffinite; } set { _valeurAffinite = value; if (_valeurAffinite > 100) _valeurAffinite = 100; } }
        private byte _typePersonneQuiAime; public byte TypePersonneQuiAime { get { return _typePersonneQuiAime; } }
        private byte _typePersonneAimee; public byte TypePersonneAimee { get { return _typePersonneAimee; } }
        /// <summary>
        /// Only the lover's id can be changed; the other identifying fields are fixed after
        /// construction.
        /// </summary>
        private int _idPersonneQuiAime; public int IdPersonneQuiAime { get { return _idPersonneQuiAime; } set { _idPersonneQuiAime = value; } }
        private int _idPersonneAimee; public int IdPersonneAimee { get { return _idPersonneAimee; } }
        #endregion encapsulation fields
    }
}

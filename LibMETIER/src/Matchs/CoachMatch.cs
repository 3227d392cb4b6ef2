/*
 * Holds a match-time copy of a coach's identity and ratings. Deriving from HumainMatch gives the
 * coach the same per-tick state and objective tracking as other match participants. It is built
 * either from explicit values or from a Coachs.Coach whose attributes are copied into the public
 * fields.
 */
using System;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Systemes.ElementsSystemes;

namespace LibMETIER.Matchs
{
    [Serializable]
    public class CoachMatch : HumainMatch
    {
        /// <summary>
        /// Only the Coach constructor sets this; with the value-by-value constructor it stays null,
        /// so CoachObjet can return null.
        /// </summary>
        private LibMETIER.Coachs.Coach _coach = null;

        public int Idc = 0;
        public string Nom = "";
        public string Prenom = "";
        public int Jour = 0;
        public int Mois = 0;
        public int Annee = 0;
        public int Nationalite = 0;
        public int TypeJeu = 0;
        public double Mental = 0;
        public double Formation = 0;
        public double Experience = 0;
        public double Coaching = 0;
        public double Entrainement = 0;
        public double SangFroid = 0;

        /// <summary>
        /// The integer ratings are widened into double fields. Note that _sang_froid precedes
        /// _entrainement in the parameter list, but each is assigned to its own field by name.
        /// </summary>
        public CoachMatch(int id, string _nom, string _prenom, int _jour, int _mois, int _annee, int _nationalite,
            int _typeJeu, int _mental, int _formation, int _experience, int _coaching, int _sang_froid, int _entrainement)
        {
            Idc = id;
            Nom = _nom;
            Prenom = _prenom;
            Jour = _jour;
            Mois = _mois;
            Annee = _annee;
            Nationalite = _nationalite;
            TypeJeu = _typeJeu;
            Mental = _mental;
            Formation = _formation;
            Experience = _experience;
            Coaching = _coaching;
            Entrainement = _entrainement;
            SangFroid = _sang_froid;
        }

        public CoachMatch(LibMETIER.Coachs.Coach c)
        {
            Idc = c.IdCoach;
            Nom = c.Nom;
            Prenom = c.Prenom;
            Jour = c.JourNaissance;
            Mois = c.MoisNaissance;
            Annee = c.AnneeNaissance;
            Nationalite = c.NationaliteId;
            TypeJeu = c.TypeJeu;
            // Field names differ from their sources here: Mental comes from AttributGestionJoueur
            // and Coaching from AttributTactique.
            Mental = c.AttributGestionJoueur;
            Formation = c.AttributFormation;
            Experience = c.AttributExperience;
            Coaching = c.AttributTactique;
            Entrainement = c.AttributEntrainement;
            SangFroid = c.Attribut_sang_froid;
            _coach = c;
        }

        #region PROPRIETES ==========================================================================================
        /// <summary>
        /// La première lettre du Prénom et le Nom.
        /// </summary>
        public string NomCourt
        {
            get
            {
                // With an empty Prenom the result is Nom alone. Otherwise the first character of
                // Prenom, a dot and Nom are joined with no space.
                if (Prenom.Length > 0)
                    return Prenom.Substring(0, 1) + "." + Nom;
                // sinon le nom complet
                return Nom;
            }
        }

        public LibMETIER.Coachs.Coach CoachObjet { get { return _coach; } }
        
        #endregion
    }






}

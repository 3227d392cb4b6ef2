/*
 * Holds one action a team takes toward a player, with its date, week, year, type, time used, cost,
 * resulting effect and the player's reply. A new action is built from a date, which also yields
 * its year and week number. A stored action is rebuilt from a SQLite row that keeps the date as
 * seconds. The two virtual methods in this class only reset the effect to 0 and the reply to
 * empty. RechercherInfluenceDeLaRenommee turns the team's national renown into a score from 1 to 5
 * for derived classes.
 */
using System;
using System.Data.SQLite;

using LibBDD;
using LibLOCA;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using LibMETIER.Dates;
using LibCONSTANTES;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;

namespace LibMETIER.Joueurs.ManifestationInterets
{
    public class ManifestationInteret
    {
        #region Attributs
        protected Int32 _id;
        protected Int32 _idJoueur;
        protected Int32 _idEquipe;
        protected DateTime _date;
        protected Byte _semaine;
        protected Int16 _annee;
        protected Byte _typeManifestation;
        protected Byte _tempsUtilise;
        protected Int16 _cout;
        protected Int16 _effet;
        protected Byte _orientationSujetConversation;
        protected Byte _informationsComplementaires;
        protected String _reponseDuJoueur;


        #endregion

        #region Constructeurs

        /// <summary>
        /// Year and week come from date rather than from separate arguments, so they always match
        /// it. _effet stays 0 until an effect method runs, and both optional bytes default to 255
        /// when the caller gives none.
        /// </summary>
        public ManifestationInteret(Int32 id_joueur, Int32 id_equipe, DateTime date, Byte type_manifestation, Byte temps_utilise,Int16 cout, Byte orientation_sujet_conversation = Byte.MaxValue, Byte informations_complementaires = Byte.MaxValue)
        {
            _id = 0;
            _idJoueur = id_joueur;
            _idEquipe = id_equipe;
            _date = date;
            _typeManifestation = type_manifestation;
            _tempsUtilise = temps_utilise;
            _cout = cout;
            _annee = Convert.ToInt16(date.Year);
            _semaine = Convert.ToByte(Date_Utils.GetWeekNumber(date));
            _orientationSujetConversation = orientation_sujet_conversation;
            _informationsComplementaires = informations_complementaires;
            _reponseDuJoueur = string.Empty;

        }

        /// <summary>
        /// The date column holds seconds, which DateMetier converts back to a date. Week and year
        /// are read as stored, not recomputed from that date. The reply is not read from the row
        /// and starts empty.
        /// </summary>
        public ManifestationInteret(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                _semaine = Convert.ToByte(r["semaine"]);
                _annee = Convert.ToInt16(r["annee"]);
                _typeManifestation = Convert.ToByte(r["type_manifestation"]);
                _tempsUtilise = Convert.ToByte(r["temps_utilise"]);
                _cout = Convert.ToInt16(r["cout"]);
                _effet = Convert.ToInt16(r["effet"]);
                _orientationSujetConversation = Convert.ToByte(r["orientation_sujet_conversation"]);
                _informationsComplementaires = Convert.ToByte(r["informations_complementaires"]);
                _reponseDuJoueur = string.Empty;
            }
            catch (Exception e)
            {
                // Conversion failures are logged and swallowed, so columns after the failing one
                // leave their fields at defaults; a failure before the last assignment leaves the
                // reply null.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion


        #region Méthodes

        /// <summary>
        /// No calculation happens here: the effect is cleared to 0 and the reply to empty, so a
        /// caller gets a neutral result.
        /// </summary>
        public virtual void CalculerEffetManifestationInteret()
        {
            _effet = 0;
            _reponseDuJoueur = string.Empty;

        }

        /// <summary>
        /// Gives the same neutral result as CalculerEffetManifestationInteret; the team argument is
        /// not read.
        /// </summary>
        public virtual void SimulerLEffetDeLaManifestation(EquipeClub equipe)
        {
            _effet = 0;
            _reponseDuJoueur = string.Empty;

        }


        /// <summary>
        /// Checked from the top down: a renown of 80 or more gives 5, 65 gives 4, 45 gives 3, 20
        /// gives 2, and anything below 20, negatives included, gives 1.
        /// </summary>
        protected Byte RechercherInfluenceDeLaRenommee(EquipeClub equipe)
        {
            if (equipe.RenomeeNationale >= 90)
                return 5;
            else if (equipe.RenomeeNationale >= 80)
                return 5;
            else if (equipe.RenomeeNationale >= 60)
                return 4;
            else if (equipe.RenomeeNationale >= 40)
                return 3;
            else if (equipe.RenomeeNationale >= 20)
                return 2;
            else
                return 1;

        }


        #endregion

        #region Propriétés

        public Int32 Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public Int32 IdJoueur
        {
            get { return _idJoueur; }
        }

        public Int32 IdEquipe
        {
            get { return _idEquipe; }
        }

        public DateTime DateAction
        {
            get { return _date; }
        }

        public Byte Semaine
        {
            get { return _semaine; }
        }

        public Int16 Annee
        {
            get { return _annee; }
        }

        public Byte TypeManifestation
        {
            get { return _typeManifestation; }
        }

        public Byte TempsUtilise
        {
            get { return _tempsUtilise; }
        }

        public Int16 CoutEnEuros
        {
            get { return _cout; }
        }
        public Int16 Effet
        {
            get { return _effet; }
        }

        public Byte OrientationConversation
        {
            get { return _orientationSujetConversation; }
        }

        public Byte InformationsComplementaires
        {
            get { return _informationsComplementaires; }
        }

        public String ReponseDuJoueur
        {
            get { return _reponseDuJoueur; }
        }


        #endregion

    }
}

/*
 * Holds one player's civil-status record: identity, birth date, age, height, two nationality
 * codes, sex, two team ids, a transfer-availability flag and an average, each exposed through a
 * plain get/set property. The birth date is stored as separate day, month and year fields, which
 * DateNaissance combines into a DateTime or splits apart. NomCourt and NomComplet build display
 * names from the first and last name. A static list of seven byte values is shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

namespace LibMETIER.Joueurs
{
    public class JoueurEtatCivil
    {

        #region Fields

        protected int _joueur_id;
        protected string _joueur_nom;
        protected string _joueur_prenom;
        /// <summary>
        /// The three birth-date parts start at zero, so DateNaissance cannot be read until all
        /// three are set, because DateTime rejects year, month or day 0.
        /// </summary>
        protected byte _jour_naissance;
        protected byte _mois_naissance;
        protected short _annee_naissance;
        /// <summary>
        /// Age is stored on its own and is never derived from the birth date here, so setting
        /// DateNaissance leaves it unchanged.
        /// </summary>
        protected byte _age;
        protected short _taille;
        protected int nationalite;
        protected int nationalite_bis;
        protected byte _sexe;

        protected int _equipeId;
        protected int _equipeIdDisposition;
        protected byte _disponibiliteTransfert;
        private double _moyenne;

        #endregion

        #region Constructors

        public JoueurEtatCivil()
        {
        }
        #endregion

        #region Properties

        public short Taille
        {
            get { return _taille; }
            set { _taille = value; }
        }

        public int Nationalite
        {
            get { return nationalite; }
            set { nationalite = value; }
        }

        public int Nationalite_bis
        {
            get { return nationalite_bis; }
            set { nationalite_bis = value; }
        }

        public byte Sexe
        {
            get { return _sexe; }
            set { _sexe = value; }
        }

        public int IdEquipe
        {
            get { return _equipeId; }
            set { _equipeId = value; }
        }

        public int IdEquipeDisposition
        {
            get { return _equipeIdDisposition; }
            set { _equipeIdDisposition = value; }
        }

        public double Moyenne
        {
            get { return _moyenne; }
            set { _moyenne = value; }
        }

        public byte Age
        {
            get { return _age; }
            set { _age = value; }
        }

        public DateTime DateNaissance
        {
            // Throws ArgumentOutOfRangeException on an impossible date, for example year 2001,
            // month 2, day 30.
            get { return new DateTime(_annee_naissance, _mois_naissance, _jour_naissance); }
            set
            {
                // DateTime years run from 1 to 9999, months to 12 and days to 31, so these
                // conversions always fit in short and byte.
                _annee_naissance = Convert.ToInt16(value.Year);
                _mois_naissance = Convert.ToByte(value.Month);
                _jour_naissance = Convert.ToByte(value.Day);

            }
        }

        public short AnneeNaissance
        {
            get { return _annee_naissance; }
            set { _annee_naissance = value; }
        }

        public byte MoisNaissance
        {
            get { return _mois_naissance; }
            set { _mois_naissance = value; }
        }

        public byte JourNaissance
        {
            get { return _jour_naissance; }
            set { _jour_naissance = value; }
        }


        public string NomCourt
        {
            // For first name "Jean" and last name "Dupont" this gives "J.Dupont". An empty first
            // name makes Substring throw, and a null one throws too.
            get { return String.Format("{0}.{1}", _joueur_prenom.Substring(0, 1), _joueur_nom); }
        }

        public string NomComplet
        {
            // String.Format writes a null argument as empty text, so a missing first name yields "
            // Dupont".
            get { return String.Format("{0} {1}", _joueur_prenom, _joueur_nom); }
        }

        public string Joueur_prenom
        {
            get { return _joueur_prenom; }
            set { _joueur_prenom = value; }
        }

        public string Joueur_nom
        {
            get { return _joueur_nom; }
            set { _joueur_nom = value; }
        }

        public int IdJoueur
        {
            get { return _joueur_id; }
            set { _joueur_id = value; }
        }
        public byte DisponibiliteTransfert
        {
            get { return _disponibiliteTransfert; }
            set { _disponibiliteTransfert = value; }
        }


        #endregion

        #region Static

        /// <summary>
        /// Static and public, so this single list is shared by all instances and can be changed by
        /// any caller. It holds the seven values 0 to 60 in steps of 10.
        /// </summary>
        public static List<byte> couleursDePeau = new List<byte> { 0, 10, 20, 30, 40, 50, 60 };

        #endregion

        #region Methods

        #endregion

    }
}

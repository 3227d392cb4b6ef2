/*
 * Holds the state every competition shares: identity, names, dates, division, sex, reputation,
 * activity flag, rules and links to other competitions. The parameterless constructor fills
 * defaults. Derived classes such as CompetitionInternationale set the protected fields directly or
 * override the virtual type and playability properties. AjouterAssociation appends link records to
 * a list owned by the instance, and CompetitionsAssociees hands out that same list rather than a
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Toûˆliue pour tout type de compûˋtition (championnat, coupe, ...)
    /// </summary>
    public class Competition
    {
        /// <summary>
        /// The NBA league id comes from the shared constants, so EnumCompetition.NBA and any code
        /// comparing raw ids agree on the same number.
        /// </summary>
        public const int LIGUE_NBA_ID = LibCONSTANTES.Competitions.Competitions_CONSTANTES.ID_NBA;
        public enum EnumCompetition { NBA = LIGUE_NBA_ID }
        /// <summary>
        /// Coupe mirrors TypeDeCompetition.COUPE as a byte, the same value CompetitionCoupe reports
        /// from TypeCompetition, so the two enums compare equal after a cast.
        /// </summary>
        public enum TypeOfCompetition : byte { Coupe = (byte)TypeDeCompetition.COUPE, MatchsAmicaux = LibCONSTANTES.Competitions.Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE }

        #region Constantes

        #region Attributs de base

        private int _id;
        private string _abrevLogo, _nomLigue, _abrevChamp, _nomCompetition;
        private int _creation;
        protected int _dateDeFin;
        private int _division, _idContinent;
        protected byte _sexe;
        protected int _reputation;
        protected byte _typeCompetition;
        protected int _championnatPays;
        protected bool _isActive;
        private ReglesCompetition _regles;
        /// <summary>
        /// Each AjouterAssociation call adds one record, and duplicates are not filtered.
        /// </summary>
        protected List<CompetitionAssociee> _competitionsAssociees;
        /// <summary>
        /// These two fields describe this competition's own link as loaded by subclasses.
        /// AjouterAssociation uses the other competition's TypeAssociation, not this one's.
        /// </summary>
        protected int _competitionAssociee;
        protected byte _typeAssociation;
        protected byte _categorieAgeCalendrier;
        #endregion
        #endregion

        #region Constructeur(s)
        /// <summary>
        /// Division starts at 1 and the competition starts active, while ids, dates and type bytes
        /// start at 0. _idContinent and _reputation are not assigned and keep 0. Regles gets a
        /// ReglesCompetition built with 0, so it is not null right after construction. If any step
        /// throws, the error is logged and a partly initialised object is returned.
        /// </summary>
        public Competition()
        {
            try
            {
                _championnatPays = 0;
                _id = 0;
                _creation = 0;
                _dateDeFin = 0;
                _abrevLogo = "";
                NomOrganisateur = "";
                AbrevChamp = "";
                NomCompetition = "";
                _division = 1;
                _isActive = true;
                _typeCompetition = 0;
                _sexe = 0;
                _typeAssociation = 0;
                _competitionAssociee = 0;
                _categorieAgeCalendrier = 0;
                Regles = new ReglesCompetition(0);
                _competitionsAssociees = new List<CompetitionAssociee>();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion


        #region Autres mûˋthodes
        /// <summary>
        /// Associe la compûˋtition en paramû´tre à cette compûˋtition
        /// </summary>
        /// <param name="competition"></param>
        public virtual void AjouterAssociation(Competition competition)
        {
            try
            {
                // The record stores the other competition's id first and this one's second, so
                // both Id values should be set before the call. A null argument throws inside the
                // try, is only logged, and nothing is added.
                _competitionsAssociees.Add(new CompetitionAssociee(competition._id, _id, competition.TypeAssociation));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        } 
        #endregion

        #region Accesseurs
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string AbrevLogo
        {
            get { return _abrevLogo; }
            set { _abrevLogo = value; }
        }

        public int DateDeCreation
        {
            get { return _creation; }
            set { _creation = value; }
        }

        /// <summary>
        /// This is read-only here, and only derived classes set it through _dateDeFin, as
        /// CompetitionInternationale does from date_fin.
        /// </summary>
        public int DateDeFin
        {
            get { return _dateDeFin; }
        }

        public int Division
        {
            get { return _division; }
            set { _division = value; }
        }

        public int IdContinent
        {
            get { return _idContinent; }
            set { _idContinent = value; }
        }

        public string NomOrganisateur
        {
            get { return _nomLigue; }
            set { _nomLigue = value; }
        }

        public string AbrevChamp
        {
            get { return _abrevChamp; }
            set { _abrevChamp = value; }
        }

        public string NomCompetition
        {
            get { return _nomCompetition; }
            set { _nomCompetition = value; }
        }

        public byte Sexe
        {
            get { return _sexe; }
            set { _sexe = value; }
        }

        public int Reputation
        {
            get { return _reputation; }
            set { _reputation = value; }
        }

        public int ChampionnatPays
        {
            get { return _championnatPays; }
            set { _championnatPays = value; }
        }


        public ReglesCompetition Regles
        {
            get { return _regles; }
            set { _regles = value; }
        }

        /// <summary>
        /// Returns the stored byte, which CompetitionInternationale fills from type_competition.
        /// CompetitionCoupe overrides it with a fixed cup value.
        /// </summary>
        public virtual byte TypeCompetition
        {
            get { return _typeCompetition; }
        }

        /// <summary>
        /// In this base class, playability depends only on IsActive, and overrides can add further
        /// conditions.
        /// </summary>
        public virtual bool CetteCompetitionPeutElleEtreJouable
        {
            get
            {
                if (!IsActive)
                    return false;

                return true;
            }
        }
    
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }


        /// <summary>
        /// Returns the internal list itself, so callers that add or remove items change this
        /// competition's links.
        /// </summary>
        public List<CompetitionAssociee> CompetitionsAssociees
        {
            get{ return _competitionsAssociees; }
        }

        public byte TypeAssociation
        {
            get { return _typeAssociation; }
            set { _typeAssociation = value; }
        }

        public int IdCompetitionAssociee
        {
            get { return _competitionAssociee; }
            set { _competitionAssociee = value; }
        }


        public byte CategorieAgeCalendrier
        {
            get { return _categorieAgeCalendrier; }
            set { _categorieAgeCalendrier = value; }
        }

        /// <summary>
        /// Always reports 2 and discards any assigned value, so a derived class must override it to
        /// report another mode.
        /// </summary>
        public virtual byte TypeDeSimulation
        {
            get { return 2; }
            set
            {
                // L'utilisateur n'a pas le droit de modifier cette valeur
            }
        }
        #endregion
    }
}

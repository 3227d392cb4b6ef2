/*
 * Models one factor of a player's morale: a sign, a numeric type code, a value, start and end
 * dates, an iteration counter, and optional links to a competition, player, team, coach, phase
 * index or free text. A factor is created in one of two ways: a subclass constructor builds it
 * from game data, or InstancierFacteurMoral builds it from a SQLite row after reading type_facteur
 * and choosing the matching subclass. AugmenterIteration and BaisserIteration move the counter
 * within 0 and NombreIterationMax, record the date, and then ask the virtual
 * RechercherValeurFromIteration for the new value. Subclasses that override it turn the counter
 * into a value through a table; the others keep their value. Subclasses also supply their own
 * localisation keys, iteration cap and day count.
 */
using LibMETIER.Contrats;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibMETIER.Competitions;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Dates;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals
{
    public class FacteurMoral
    {
        private  const string nomClasse = "FacteurMoral";

        #region Attributs


        protected int _id;
        /// <summary>
        /// Sign of the factor; FacteurMoralPositif's constructor always passes 0 here, and the
        /// reader constructor takes it from signe_facteur.
        /// </summary>
        protected byte _signeFacteur;
        /// <summary>
        /// Numeric type code that InstancierFacteurMoral switches on when loading, so each subclass
        /// passes the code that maps back to itself, for example 101 for FacteurMoralArriveeAmi.
        /// </summary>
        protected byte _typeFacteur;
        protected int _idJoueur;          //concerne le joueur qui a ce facteur dans son moral

        /// <summary>
        /// A byte, so limited to 0 to 255; the iteration methods overwrite it with the result of
        /// RechercherValeurFromIteration.
        /// </summary>
        protected byte _valeur; //Valeur du facteur (peu évoluer dans le temps)

        protected DateTime _dateDebut;
        protected DateTime _dateFin;

        protected DateTime _dateDerniereIteration;  //Dernière fois qu'on a incrémenté/décrementé
        /// <summary>
        /// The iteration methods keep it between 0 and NombreIterationMax, but constructors and
        /// loaded rows can set any byte.
        /// </summary>
        protected byte _iteration;  //Si toujours la même chose qui arrive, on incrémente cette valeur pour indiquer à quelle itération on en est.  
                                    //Pour connaître l'effet on se réferrera avec les règles à indiquer dans chaque type spécfiique.  
                                    // C'est cette valeur qui permetra de baisser la valeur du facteur au bout d'un certain temps

        protected  int _idCompetitionAssociee;
        protected  int _idJoueurAssocie;  //Joueur arrivé suite au départ d'un co-équiper
        protected  int _idEquipeAssociee;
        protected  int _idCoachAssocie;   //Joeur arrivé suite au départ d'un coach
        /// <summary>
        /// FacteurMoralPositifQualificationPhase stores the reached phase index here, while the
        /// affinity, reward, series, playing-time and training factors pass byte.MaxValue instead.
        /// </summary>
        protected  byte _indexPhaseAssociee; // Dans le cas du facteur Positif au début d'une nouvelle phase ou de la dernière journée de sa phase

        /// <summary>
        /// Free-text link; FacteurMoralRecompenseIndividuelle stores its reward id here as a
        /// string, and ComplementFacteur exposes it.
        /// </summary>
        protected string _complementAssocie;

        /// <summary>
        /// The game-data constructor sets this 200 days before the start date; the reader
        /// constructor loads it from date_dernier_mail.
        /// </summary>
        protected DateTime _dateDerniermailEnvoye;


        #endregion

        #region Constructeurs

        /// <summary>
        /// Builds a new factor from game data; _id stays 0 until a caller sets Id, and the last
        /// iteration date starts equal to date_debut. In the parameter order the associated player
        /// id comes before the team id, and the final string fills _complementAssocie.
        /// </summary>
        public FacteurMoral(int id_joueur, byte signe_facteur, byte type_facteur, byte valeur, DateTime date_debut, DateTime date_fin, byte iteration, int id_competition_associee, int id_joueur_associe, int id_equipe_associee, int id_coach_associe, byte index_phase_associee, string id_autre_associe)
        {
            _id = 0;
            _idJoueur = id_joueur;
            _signeFacteur = signe_facteur;
            _idCoachAssocie = id_coach_associe;
            _typeFacteur = type_facteur;
            _valeur = valeur; 
            _dateDebut = date_debut; 
            _dateFin = date_fin; 
            _iteration = iteration;  
            _idCompetitionAssociee = id_competition_associee;  
            _idEquipeAssociee = id_equipe_associee; 
            _idJoueurAssocie = id_joueur_associe; 
            _complementAssocie = id_autre_associe;
            _indexPhaseAssociee = index_phase_associee;
            this._dateDerniereIteration = date_debut;
            _dateDerniermailEnvoye = date_debut.AddDays(-200);
        }

        /// <summary>
        /// Rebuilds a factor from a SQLite row; all four dates are stored as whole seconds and
        /// turned back into DateTime by DateMetier.RechercherDateDepuisSecondes.
        /// </summary>
        public FacteurMoral(SQLiteDataReader r)
        {
            // If a column is missing or fails to convert, the exception goes to Monitoring and the
            // object is still created; fields not read before the failure keep their default
            // values.
            try
            {
                this._id = System.Convert.ToInt32(r["id"]);
                this._idJoueur = System.Convert.ToInt32(r["id_joueur"]);
                this._signeFacteur = System.Convert.ToByte(r["signe_facteur"]);
                this._typeFacteur = System.Convert.ToByte(r["type_facteur"]);
                this._valeur = System.Convert.ToByte(r["valeur"]);
                
                this._dateDebut = DateMetier.RechercherDateDepuisSecondes(System.Convert.ToInt32(r["date_debut"]));
                this._dateDerniereIteration = DateMetier.RechercherDateDepuisSecondes(System.Convert.ToInt32(r["date_derniere_iteration"]));
                this._dateFin = DateMetier.RechercherDateDepuisSecondes(System.Convert.ToInt32(r["date_fin"]));

                this._iteration = System.Convert.ToByte(r["iteration"]);
                this._idCompetitionAssociee = System.Convert.ToInt32(r["id_competition_associee"]);
                this._idEquipeAssociee = System.Convert.ToInt32(r["id_equipe_associee"]);
                this._idJoueurAssocie = System.Convert.ToInt32(r["id_joueur_associe"]);
                this._idCoachAssocie = System.Convert.ToInt32(r["id_coach_associe"]);
                this._complementAssocie = System.Convert.ToString(r["complement_associe"]);
                this._indexPhaseAssociee = System.Convert.ToByte(r["index_phase_associee"]);

                this._dateDerniermailEnvoye = DateMetier.RechercherDateDepuisSecondes(System.Convert.ToInt32(r["date_dernier_mail"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion

        #region Méthodes

        //Cette méthode sera surchargée pour les facteurs qui ont des augmenations de valeur
        public virtual void AugmenterIteration(DateTime date, Joueur joueur)
        {
            // The counter stops at NombreIterationMax, but the date is still recorded and the
            // value recomputed when the cap is already reached. With the default cap of 6, for
            // example, an iteration of 6 stays 6.
            if(_iteration < this.NombreIterationMax)
                _iteration++;
            _dateDerniereIteration = date;

            // Runs the subclass table if one exists; the base version returns the stored value, so
            // factors without a table keep their value whatever the counter says.
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Mirror of AugmenterIteration: the counter drops by one but never below 0, then the date
        /// is recorded and the value is recomputed from the new counter.
        /// </summary>
        public virtual void BaisserIteration(DateTime date, Joueur joueur)
        {
            if (_iteration > 0)
                _iteration--;
            _dateDerniereIteration = date;

            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Default mapping from iteration to value: none, so the stored value comes back unchanged.
        /// </summary>
        protected virtual byte RechercherValeurFromIteration(Joueur joueur)
        {
            return this._valeur;
        }

        #endregion

        #region accesseurs

        /// <summary>
        /// The base returns empty keys; the concrete factors override both the title key and the
        /// description key with their own.
        /// </summary>
        public  virtual string CleLocalisationNomFacteur
        {
            get { return ""; }
        }

        public  virtual string CleLocalisationDescription
        {
            get { return ""; }

        }
       


        public int IdCompetitionAssociee
        {
            get { return _idCompetitionAssociee; }
        }


        public int IdEquipeAssociee
        {
            get { return _idEquipeAssociee; }
        }

        public int IdCoachAssocie
        {
            get { return _idCoachAssocie; }
        }

        public int IdJoueurAssocie
        {
            get { return _idJoueurAssocie; }
        }

        public byte TypeFacteur
        {
            get { return _typeFacteur; }
        }

        public byte SigneFacteur
        {
            get { return _signeFacteur; }
        }


        public string ComplementFacteur
        {
            get { return _complementAssocie; }
        }


        /// <summary>
        /// Writable, so a caller can set the value directly without going through the iteration
        /// table.
        /// </summary>
        public byte ValeurFacteur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

        public byte Iteration
        {
            get { return _iteration; }
        }

        public DateTime DateDebut
        {
            get { return _dateDebut; }
        }
        /// <summary>
        /// The end date can be moved after construction, as can the last iteration and mail dates
        /// below.
        /// </summary>
        public DateTime DateFin
        {
            get { return _dateFin; }
            set { _dateFin = value; }
        }

        public DateTime DateDerniereIteration
        {
            get { return _dateDerniereIteration; }
            set { _dateDerniereIteration = value; }
        }
        public DateTime DateDernierMail
        {
            get { return _dateDerniermailEnvoye; }
            set { _dateDerniermailEnvoye = value;  }
        }

        /// <summary>
        /// Stays 0 for a factor built from game data until a caller assigns it; loaded factors
        /// carry the row's id.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int IdJoueur
        {
            get { return _idJoueur; }
        }

        public byte IndexPhaseAssociee
        {
            get { return _indexPhaseAssociee; }
        }

        /// <summary>
        /// Number of days per iteration removal: 7 by default. FacteurMoralPositifTempsJeu and
        /// FacteurMoralSerieBonsMatchs return 12, and FacteurMoralSerieVictoires returns 9.
        /// </summary>
        public virtual int NombreDeJoursPourEnleverUneIteration
        {
            get { return 7; }
        }

        /// <summary>
        /// Cap used by AugmenterIteration: 6 by default. FacteurMoralEntrainementSatisfaisant
        /// raises it to 15 and FacteurMoralPositifTempsJeu to 9.
        /// </summary>
        public virtual byte NombreIterationMax
        {
            get { return 6; }
        }
        #endregion

        /// <summary>
        /// Reads type_facteur and builds the matching subclass, whose reader constructor fills the
        /// fields through this class's reader constructor. Codes 0 to 14 give negative factors and
        /// 101 to 110 positive ones. Any other code is reported as forgotten and yields a plain
        /// FacteurMoral with the row's data. If reading the type throws, the error is reported and
        /// null is returned.
        /// </summary>
        public static FacteurMoral InstancierFacteurMoral(SQLiteDataReader r)
        {
            FacteurMoral facteur = null;
            try
            {
                // The cases are not in numeric order, because 12 to 14 and 109 to 110 come after
                // the positive codes; a new type needs its own case here, or it falls to the
                // default branch.
                switch(System.Convert.ToByte(r["type_facteur"]))
                {
                    case 0:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralDepartAmi(r);
                        break;
                    case 1:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralMauvaisPoste(r);
                        break;
                    case 2:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralNegatifTempsDeJeu(r);
                        break;
                    case 3:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralIntegration(r);
                        break;
                    case 4:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralRoleNonRespecte(r);
                        break;
                    case 5:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralDiminutionRole(r);
                        break;
                    case 6:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralRepetitionBlessures(r);
                        break;
                    case 7:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralEntrainementTropDur(r);
                        break;
                    case 8:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralSerieMauvaisMatchs(r);
                        break;
                    case 9:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralSerieDefaites(r);
                        break;
                    case 10:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralFinalePerdue(r);
                        break;
                    case 11:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralElimination(r);
                        break;
                    case 101:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralArriveeAmi(r);
                        break;
                    case 102:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralRecompenseIndividuelle(r);
                        break;
                    case 103:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralRecompenseCollective(r);
                        break;
                    case 104:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralSerieBonsMatchs(r);
                        break;
                    case 105:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralSerieVictoires(r);
                        break;
                    case 106:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralPositifTempsJeu(r);
                        break;
                    case 107:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralEntrainementSatisfaisant(r);
                        break;
                    case 108:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralArriveeCoachApprecie(r);
                        break;
                    case 12:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralDepartCoachApprecie(r);
                        break;
                    case 13:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralNegatifGrosseBlessure(r);
                        break;
                    case 14:
                        facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralNegatifEntrainementInadapte(r);
                        break;
                    case 109:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralPositifAugmentationRole(r);
                        break;
                    case 110:
                        facteur = new LibMETIER.Joueurs.Morals.Positifs.FacteurMoralPositifQualificationPhase(r);
                        break;
                    default:
                        // The plain factor still loads, but its keys are empty and iterations
                        // never change its value.
                        Monitoring.Exception(null, "Moral forgotten " + System.Convert.ToByte(r["type_facteur"]));
                        facteur = new FacteurMoral(r);
                        break;
                }

            }
            catch(Exception e)
            {
                Monitoring.Exception(e, "FacteurMoral > " + MethodInfoHelper.GetCurrentMethod("InstancierFacteurMoral"));
            }
            return facteur;
        }

    }
}

/*
 * Per-match record of one player. It wraps the Joueur and owns a StatistiquesJoueur keyed by
 * player, team, competition and phase ids. It also tracks expulsion, form, the starter flag, the
 * role and the injury state. CalculerEvaluation derives an efficiency score and a man-of-the-match
 * value from those stats, and EquipeMatchSimule calls it for every player. In a game that is not
 * simulated, VerifierSiLaCaseAChange maps the live position to a path-finder cell. When the cell
 * changes, ChangerDeCaseSurLePathFinder tells the MatchJoue parent before storing the new cell.
 */
using Action = LibMETIER.Joueurs.Action;
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs
{
    public class JoueurMatch : HumainMatch
    {
        // CompositionEquipe.Role (0 = aucun).
        public enum Role_Joueur : byte { aucun, leader, shooteur, role_faible }

        private Joueur _joueur;
        private bool _isExpulse;
        private int _formeJoueur;
        private byte _cinqDepart;
        private byte _roleDuJoueur;
        public StatistiquesJoueur Stats;
        /// <summary>
        /// Current injury state during the match. It starts from Joueur.Blesse, and
        /// _etatBlessureAvantLeMatch starts from the same value, so the two differ only after one
        /// of them is assigned.
        /// </summary>
        private byte _blesse = 0;
        private byte _etatBlessureAvantLeMatch = 0;


        /// <summary>
        /// Leaves the role at 0 (aucun). The overload below takes the role from the
        /// CompositionEquipe instead. Exceptions are logged, not rethrown.
        /// </summary>
        public JoueurMatch(Joueur _j, int id_equipe, int id_competition, int id_phase, byte cinq)
        {
            try
            {
                this._joueur = _j;
                _cinqDepart = cinq;
                this.Stats = new StatistiquesJoueur(_j.EtatCivil.IdJoueur, id_equipe, id_competition, id_phase);
                this._isExpulse = false;
                this._formeJoueur = 0;
                _blesse = _j.Blesse;
                _etatBlessureAvantLeMatch = _j.Blesse;
                this._roleDuJoueur = 0;            
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        /// <summary>
        /// Same setup as the constructor above, except that RoleDuJoueur is copied from compo.Role.
        /// </summary>
        public JoueurMatch(Joueur _j, int id_equipe, int id_competition, int id_phase, byte cinq, LibMETIER.Equipes.CompositionEquipe compo)
        {
            try
            {
                this._joueur = _j;
                _cinqDepart = cinq;
                this.Stats = new StatistiquesJoueur(_j.EtatCivil.IdJoueur, id_equipe, id_competition, id_phase);
                this._isExpulse = false;
                this._formeJoueur = 0;
                _blesse = _j.Blesse;
                _etatBlessureAvantLeMatch = _j.Blesse;
                this._roleDuJoueur = compo.Role;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Methodes Publiques

        /// <summary>
        /// Shows the player followed by the foul count, or only the runtime type name when no
        /// Joueur is attached.
        /// </summary>
        public override string ToString()
        {
            if (this.ObjetJoueur != null)
                return this.ObjetJoueur.ToString() + " - " + this.Stats.Fautes + "fouls";
            else
                return this.GetType().ToString();
        }

        /// <summary>
        /// Efficiency = points + defensive and offensive rebounds + assists + steals + blocks −
        /// (missed field goals + missed free throws + turnovers). Example: 20 pts, 5+2 reb, 3 ast,
        /// 1 stl, 0 blk gives 31; 8 of 15 shots leaves 7 missed, 3 of 4 free throws leaves 1, and 2
        /// turnovers makes 10; the evaluation is 21. Convert.ToInt16 throws if the total falls
        /// outside the short range.
        /// </summary>
        public void CalculerEvaluation()
        {
            this.Stats.Evaluation = System.Convert.ToInt16(
                    this.Stats.Points + this.Stats.RebondsDef + this.Stats.RebondsOff +
                    this.Stats.PassesDecisives + this.Stats.Interceptions + this.Stats.Contres -
                    (this.Stats.TirsTentes - this.Stats.TirsReussis + (this.Stats.LfTentes - this.Stats.LfReussis) +
                     this.Stats.BallesPerdues));
            // Man-of-the-match value adds 30% of points to the evaluation: 21 + 0.3 × 20 = 27 in
            // the example above. EquipeMatchSimule may then scale it for a win.
            this.Stats.valeurHommeDuMatch = (this.Stats.Evaluation + 0.3 * this.Stats.Points); 
        }

        /// <summary>
        /// Merges another stats record into this player's stats. Minutes are merged only when
        /// ajouter_minutes is true.
        /// </summary>
        public void AddStat(StatistiquesJoueur _stats, bool ajouter_minutes = false)
        {
            Stats.AddStats(_stats, ajouter_minutes);
        }

        public void AddMinutes(int temps_passe)
        {
            this.Stats.TempsDeJeu += System.Convert.ToInt16(temps_passe);
        }

        #region Ajout IA
        public virtual void Initialiser()
        {

        }

        public virtual void InitialiserEspoir()
        {
        }
        #endregion

        /// <summary>
        /// The parent is updated with the old cell still in PositionOccupee, so it can clear that
        /// cell before the field is overwritten with the new one.
        /// </summary>
        public override void ChangerDeCaseSurLePathFinder(LibMETIER.Matchs.Joue.MatchJoue parent, Point nouvelle_case)
        {
            try
            {
                parent.MettreAJourLaCaseDunJoueur(this.PositionOccupee, nouvelle_case, this.ObjetJoueur.EtatCivil.IdJoueur);
                this.PositionOccupee = nouvelle_case;               
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDeCaseSurLePathFinder"));
            }
        }


        /// <summary>
        /// Skipped entirely for simulated games, so the path-finder grid is only maintained for
        /// games that are played out. A move counts when either the X or the Y cell coordinate
        /// differs.
        /// </summary>
        public override void VerifierSiLaCaseAChange(MatchJoue parent, Position positionActuelle)
        {
            if (!parent.IsGameSimulated)
            {
                Point nouvelleCase = Position_Utils.GetCasePathFinderFromPosition(positionActuelle);
                if (nouvelleCase.X != this.PositionOccupee.X || nouvelleCase.Y != this.PositionOccupee.Y)
                {
                    ChangerDeCaseSurLePathFinder(parent, nouvelleCase);
                }
            }            
        }

        #endregion

        #region Getter/Setter
        public byte Blesse
        {
            get { return this._blesse; }
            set { this._blesse = value; }
        }

        public byte EtatBlessureAvantLeMatch
        {
            get { return _etatBlessureAvantLeMatch; }
            set { _etatBlessureAvantLeMatch = value; }
        }

        public Joueur ObjetJoueur
        {
            get{ return this._joueur;}
        }

        public StatistiquesJoueur StatsAffichage
        {
            get { return this.Stats; }
        }

        /// <summary>
        /// Expulsion flag. It starts false in both constructors.
        /// </summary>
        public bool IsExpulse
        {
            get { return this._isExpulse; }
            set { this._isExpulse = value; }
        }

        public int FormeJoueur
        {
            get { return this._formeJoueur; }
            set { this._formeJoueur = value; }
        }

        public byte CinqDepart
        {
            get { return this._cinqDepart; }
            set { this._cinqDepart = value; }
        }

        public byte RoleDuJoueur
        {
            get { return this._roleDuJoueur; }
            set { this._roleDuJoueur = value; }
        }
        #endregion




    }
}

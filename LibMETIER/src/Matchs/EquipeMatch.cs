/*
 * Holds one team's side of a match: the Equipe, a player count and a StatistiquesEquipe total.
 * AddStat folds one player's statistics into that total, and the three virtual Calculer hooks are
 * empty here, so a subclass such as EquipeMatchSimule supplies the real team calculations.
 */
using System;
using LibMETIER.Statistiques;
using LibMETIER.Equipes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs
{
    public abstract class EquipeMatch
    {
        private Equipe _objetEquipe;
        private int _nb_joueurs;
        public StatistiquesEquipe Stats;

        public Equipe ObjetEquipe
        {
            get { return _objetEquipe; }
            set { _objetEquipe = value; }
        }

        public int NbJoueur
        {
            get { return _nb_joueurs; }
            set { _nb_joueurs = value; }
        }

        /// <summary>
        /// Any exception is logged through Monitoring and not rethrown, so a failed construction
        /// can leave Stats or ObjetEquipe unset.
        /// </summary>
        public EquipeMatch(Equipe _equipe)
        {
            try
            {
                Stats = new StatistiquesEquipe();
                _objetEquipe = _equipe;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Passes false to AddStats, so the player's playing time is not added into the team
        /// totals.
        /// </summary>
        public void AddStat(StatistiquesJoueur n)
        {
            this.Stats.AddStats(n, false);
        }

        /// <summary>
        /// These do nothing by default. A caller gets team averages, stats or evaluation only from
        /// a subclass that overrides them.
        /// </summary>
        public virtual void CalculerMoyenne() { }
        public virtual void CalculerStat() { }
        public virtual void CalculerEvaluation(bool victoire) { }
    }
}

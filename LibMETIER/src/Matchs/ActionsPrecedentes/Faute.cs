/*
 * Ends a foul. The foul is logged, the clock is stopped, a comment is added and every player is
 * put back in place. The penalty is then chosen: free throws when NombreDeLancerFrancsATirer gives
 * more than zero, otherwise a side throw-in. Finally the hall state is updated and the match goes
 * back to possession in progress. Player numbers here are 1-based: they are lowered by one before
 * indexing a team's Joueurs.
 */
using System;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;

using LibMETIER;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Systemes.ElementsSystemes;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class Faute : ActionTerminee
    {
        public int JoueurQuiFaitLaFaute { get; set; }
        public int RangEquipeDuJoueurQuiFaitLaFaute { get; set; }

        public int JoueurQuiProvoqueLaFaute { get; set; }
        /// <summary>
        /// A made shot before the foul forces one free throw, whatever the team foul count.
        /// </summary>
        public bool _fauteApresTirReussi;
        public bool _fauteApresTirRate;
        /// <summary>
        /// Free throws owed after a missed shot; the default 0 leads to a throw-in.
        /// </summary>
        private byte _nbLancersAFaire;

        public Faute(bool isTermine, MatchJoue _parent, bool fauteApresTirReussi, bool fauteApresTirRate = false, byte nb_lancers_a_faire = 0)
            : base(isTermine, _parent)
        {

            _fauteApresTirReussi = fauteApresTirReussi;
            _fauteApresTirRate = fauteApresTirRate;
            _nbLancersAFaire = nb_lancers_a_faire;
        }
        public override ActionFuture FaireFinAction()
        {

            ActionFuture actionFuture = null;
            try
            {
                Monitoring.Info("faute du joueur d'index " + (JoueurQuiFaitLaFaute - 1) + " de l'equipe de rang " + RangEquipeDuJoueurQuiFaitLaFaute, "matchs");

                // The clock is stopped before the commentary and the repositioning, so the time
                // stamped on the comment is the time of the foul.
                new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);

                Parent.Score.AjouterUnCommentaire(GetCommentaire());

                // Builds the next action; it stays null if positioning throws, because that
                // exception is caught inside GererPositions.
                actionFuture = GererPositions();

                // Uses the ball's current state, so it runs after the repositioning in
                // GererPositions.
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneFaute(RangEquipeDuJoueurQuiFaitLaFaute, Parent.BallonDuMatch.GetEnCours());

                Parent.EtatDuMatch = LibMETIER.Matchs.Joue.Statut.POSSESSIONENCOURS;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            return actionFuture;
        }
        private ActionFuture GererPositions()
        {

            ActionFuture actionFuture = null;
            try
            {
                RemettreLesMemesPositions();

                bool oneAndOneBonus = false;

                // The flag starts false and only this call may set it; it is passed on to the
                // free-throw action.
                byte nbDeLancerAFaire = this.NombreDeLancerFrancsATirer(ref oneAndOneBonus);

                Parent.VerifierEncours();
                // With throws to take, the plain 24-second reset is used; otherwise the after-foul
                // variant is applied and play restarts with a side throw-in.
                if (nbDeLancerAFaire > 0)
                {
                    new Reset24Secondes().AppliquerLEvenement(Parent);
                    actionFuture = new FaireLancersFrancs(nbDeLancerAFaire, JoueurQuiProvoqueLaFaute, Parent, oneAndOneBonus);
                }
                else
                {
                    new Reset24SecondesApresFaute().AppliquerLEvenement(Parent);
                    actionFuture = new RemiseEnJeuCote(Parent);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
            return actionFuture;
        }
        /// <summary>
        /// Picks the number of free throws in priority order: made shot (1), missed shot (the
        /// constructor count), then the defending team's foul count against the two-shot threshold,
        /// then the one-shot threshold. Example with thresholds of 10 and 7: 8 fouls gives 1 throw
        /// with oneAndOneBonus true, 10 gives 2, and 6 gives 0, which means a throw-in. A
        /// missed-shot foul uses the constructor count even when it is 0 and never falls back to
        /// the foul count.
        /// </summary>
        public byte NombreDeLancerFrancsATirer(ref bool oneAndOneBonus)
        {
            byte nbDeLancerAFaire = 0;
            // The fouls are read for the team that defends at the time of the call, not through
            // RangEquipeDuJoueurQuiFaitLaFaute.
            int nbFautes = Parent.Score.GetFautes(Parent.GetRangEquipeQuiDefend());
            if (_fauteApresTirReussi)
                nbDeLancerAFaire = 1;
            else if (_fauteApresTirRate)
                nbDeLancerAFaire = _nbLancersAFaire;
            else if (nbFautes >= Parent.Score.ReglesDuMatch.NombreFautesCollectivesPour2Lancers)
                nbDeLancerAFaire = 2;
            else if (nbFautes >= Parent.Score.ReglesDuMatch.NombreFautesCollectivesPour1Lancer)
            {
                nbDeLancerAFaire = 1;
                oneAndOneBonus = true;
            }

            return nbDeLancerAFaire;
        }
        private void RemettreLesMemesPositions()
        {
            try
            {
                // Failures are logged and swallowed, so the penalty is still chosen even if
                // repositioning fails.
                LibMETIER.Systemes.ElementsSystemes.Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemettreLesMemesPositions"));
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // Random.Next excludes its upper bound, so the key ends in a number from 161 to 180.
            string comment = Localisation.GetStringFromResources("COMMENT_" + this.Parent.Aleatoire.Next(161, 181));
            // Each "#" in the text is replaced by the fouling player's surname; the player number
            // is lowered by one to index Joueurs.
            comment = comment.Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[JoueurQuiFaitLaFaute - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, comment);
        }
    }
}

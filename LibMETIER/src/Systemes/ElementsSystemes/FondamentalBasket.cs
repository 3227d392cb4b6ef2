/*
 * Base action element for a basketball match simulation. It answers work requests from a player,
 * referee or coach by applying its start-of-action events to the match and returning a response
 * that wraps the concerned participant. It also gives default values that subclasses can override:
 * no movement, zero duration, two unset position lists and an empty commentary. The helpers below
 * it turn player ratings into multiplier curves and update a player's moral and irritation after
 * an action. Both event lists are excluded from XML and can be null, so every use checks them
 * first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// Lets XmlSerializer write and read FondamentalOffensif and FondamentalDefensif instances
    /// through a property typed as this base class.
    /// </summary>
    [XmlInclude(typeof(FondamentalOffensif))]
    [XmlInclude(typeof(FondamentalDefensif))]
    [XmlRoot("Fondamental", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class FondamentalBasket : IElementAction
    {

        #region Constructeurs

        /// <summary>
        /// A new element allows a commentary, starts with zero iterations, runs its action, and
        /// does not force a commentary. The event lists are not created here.
        /// </summary>
        public FondamentalBasket()
        {
            this.UnCommentaireEstIlPossible = true;
            this.NombreIterations = 0;
            this.NePasEffectuerLAction = false;
            this.ForcerCommentaire = false;
        }

        #endregion

        #region Accesseurs

        public bool UnCommentaireEstIlPossible { get; set; }

        /// <summary>
        /// Integer code for the element. The base returns 0, and subclasses override it.
        /// </summary>
        public virtual int ValeurInteger
        {
            get { return 0; }
        }

        public override bool EstCeQuIlYaUnDeplacementDansLAction
        {
            get { return false; }
        }

        /// <summary>
        /// Excluded from XML, so it is null after construction or deserialization until something
        /// assigns it. That is why every loop over it is guarded.
        /// </summary>
        [XmlIgnore()]
        public List<Event> EvenementsAFaireAuDebutDeLAction { get; set; }

        [XmlIgnore()]
        public List<Event> EvenementsAFaireALaFinDeLAction { get; set; }

        #endregion

        #region Methodes

        /// <summary>
        /// The switch matches the runtime type of the request. Each actor case applies the start
        /// events to the request's Parent match, then wraps that case's participant in the matching
        /// response type. Any other request type gets null. End-of-action events are applied only
        /// through AppliquerLesEvenementsDeFinDeBoulot.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            switch (reqFaitTonBoulot)
            {
                case ReqFaitTonBoulotJoueur nouveauBoulot:
                    if (EvenementsAFaireAuDebutDeLAction != null)
                        foreach (Event e in EvenementsAFaireAuDebutDeLAction)
                            e.AppliquerLEvenement(reqFaitTonBoulot.Parent);
                    return new RepFaitTonBoulotJoueur(nouveauBoulot.JoueurConcerne);
                case ReqFaitTonBoulotArbitre nouveauBoulot:
                    if (EvenementsAFaireAuDebutDeLAction != null)
                        foreach (Event e in EvenementsAFaireAuDebutDeLAction)
                            e.AppliquerLEvenement(reqFaitTonBoulot.Parent);
                    return new RepFaitTonBoulotArbitre(nouveauBoulot.ArbitreConcerne);
                case ReqFaitTonBoulotCoach nouveauBoulot:
                    if (EvenementsAFaireAuDebutDeLAction != null)
                        foreach (Event e in EvenementsAFaireAuDebutDeLAction)
                            e.AppliquerLEvenement(reqFaitTonBoulot.Parent);
                    return new RepFaitTonBoulotCoach(nouveauBoulot.CoachConcerne);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same flow as FaisTonBoulot, but only player and referee requests are matched, so a coach
        /// request reaches default and gets null. Neither duration argument is read or assigned
        /// here.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            switch (reqFaitTonBoulot)
            {
                case ReqFaitTonBoulotJoueur r:
                    if (EvenementsAFaireAuDebutDeLAction != null)
                        foreach (Event e in EvenementsAFaireAuDebutDeLAction)
                            e.AppliquerLEvenement(reqFaitTonBoulot.Parent);
                    return new RepFaitTonBoulotJoueur(r.JoueurConcerne);
                case ReqFaitTonBoulotArbitre r:
                    if (EvenementsAFaireAuDebutDeLAction != null)
                        foreach (Event e in EvenementsAFaireAuDebutDeLAction)
                            e.AppliquerLEvenement(reqFaitTonBoulot.Parent);
                    return new RepFaitTonBoulotArbitre(r.ArbitreConcerne);
                default:
                    return null;
            }
        }

        // renvoie un tableau de deux positions par défaut
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // The two array slots are left null, so callers must not read them as filled lists.
            return new List<double>[2];
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return 0;
        }

        /// <summary>
        /// Applies the end-of-action events to the request's Parent match in list order. It does
        /// nothing when the list is null.
        /// </summary>
        protected void AppliquerLesEvenementsDeFinDeBoulot(ReqFaitTonBoulot req)
        {
            if (EvenementsAFaireALaFinDeLAction != null)
                foreach (Event _e in EvenementsAFaireALaFinDeLAction)
                    _e.AppliquerLEvenement(req.Parent);
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same event List instances as the
        /// original. Adding to one list also changes the other.
        /// </summary>
        public virtual FondamentalBasket Clone()
        {
            return (FondamentalBasket)MemberwiseClone();
        }

        public virtual string GetCommentaire(ReqCommentaire req)
        {
            return "";
        }

        #region Fonctions diverses

        /// <summary>
        /// Quartic curve over an aggressiveness rating, clamped at 0.5 and then scaled by 1.05. For
        /// example, 0 gives 0.798 × 1.05 ≈ 0.838, 10 gives 0.821 × 1.05 ≈ 0.862, and 20 gives 0.849
        /// × 1.05 ≈ 0.891.
        /// </summary>
        protected double InfluenceAgressivite(int agressivite)
        {
            var res = (0.00000000316460771 * agressivite * agressivite * agressivite * agressivite) -
                      (0.000000668455713 * agressivite * agressivite * agressivite) +
                      (0.0000456037526 * agressivite * agressivite) + (0.00186083196 * agressivite) + 0.798116422;
            if (res < 0.5) //sécurité mais les équations ne permettent normalement
                res = 0.5; //pas de résultats inférieurs à 0.5 pour une note entre 0 et 20
            return res*1.05;
        }

        /// <summary>
        /// Quadratic that falls as endurance rises over the 0 to 20 scale. For example, 0 gives
        /// 1.56, 10 gives about 1.04, and 20 gives 0.70. Any result at or below zero is replaced by
        /// 0.01, so the multiplier stays positive.
        /// </summary>
        protected double InfluenceEndurance(double noteEndurance)
        {
            var res = (0.000877192982 * noteEndurance * noteEndurance) - (0.0605263158 * noteEndurance) +
                      1.55964912;
            if (res <= 0)
                res = 0.01;
            return res;
        }

        /// <summary>
        /// Buckets the speed against the five movement norms, each lowered by 0.3 and tested from
        /// highest to lowest. A speed below every threshold keeps bucket 0. The polynomial then
        /// maps buckets 0 to 4 to 0.90, 0.96, 1.00, 1.04 and 1.08.
        /// </summary>
        protected double InfluenceVitesse(double vitesse) //réel et auquel on soustrait 0.3 pour prendre en compte les actions non rapides et lentes sur le court timing
        {
            int entier = 0;
            if (vitesse >= Systemes_CONSTANTES.GetNormeDeplacement(4) - 0.3)
                entier = 4;
            else if (vitesse >= Systemes_CONSTANTES.GetNormeDeplacement(3) - 0.3)
                entier = 3;
            else if (vitesse >= Systemes_CONSTANTES.GetNormeDeplacement(2) - 0.3)
                entier = 2;
            else if (vitesse >= Systemes_CONSTANTES.GetNormeDeplacement(1) - 0.3)
                entier = 1;
            else if (vitesse >= Systemes_CONSTANTES.GetNormeDeplacement(0) - 0.3)
                entier = 0;

            return
                (-0.000833333333 * entier * entier * entier * entier) +
                (0.00833333333 * entier * entier * entier) +
                (-0.0291666667 * entier * entier) +
                (0.0816666667 * entier) +
                0.9;
        }

        /// <summary>
        /// Linear in the speed value: 0.03 × 10 − 0.3 = 0. On an exception it logs and returns 0.
        /// </summary>
        private double MoinsVitesse(int vitesse)
        {
            try
            {
                return 0.03 * (vitesse) - 0.3;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }

        /// <summary>
        /// Raises the player's moral and lowers irritation. The amount is the product of moral,
        /// composure, confidence and action factors, then the hall-noise term is added or
        /// subtracted. Moral changes by the value rounded to one decimal, but the unrounded value
        /// is returned. On an exception it logs and returns 0.
        /// </summary>
        protected double MoralUp(MatchJoue _parent, JoueurMatchJoue joueur, ActionMoralMatch action,
            int rangEquipeDuJoueur = 0)
        {
            try
            {
                //on calcule d'abord l'augmentation en fonction du type d'action
                double pourcentageAction = 1;
                // Block and made shots weigh 1.2, interception 1.1 and made free throws 1.05.
                // Misses and any other action keep 1.
                switch (action)
                {
                    case ActionMoralMatch.Contre:
                        pourcentageAction = 1.2;
                        break;
                    case ActionMoralMatch.Interception:
                        pourcentageAction = 1.1;
                        break;
                    case ActionMoralMatch.LFReussi:
                        pourcentageAction = 1.05;
                        break;
                    case ActionMoralMatch.Tir3PtsReussi:
                    case ActionMoralMatch.Tir2PtsReussi:
                        pourcentageAction = 1.2;
                        break;
                    case ActionMoralMatch.Tir3ptsRate:
                    case ActionMoralMatch.LFRate:
                    case ActionMoralMatch.Tir2PtsRate:
                        break;
                }

                double moral = joueur.Moral;
                int sangFroidJoueur = joueur.ObjetJoueur.Attributs.SangFroidMatch; //varie entre 0 et 20
                float confiance = joueur.ObjetJoueur.Mental.Confiance; //varie entre 0 et 20
                double coeffConfiance = (0.01 * confiance) + 0.9; //varie entre 0.9 et 1.1
                // The sign changes near a moral of 50. At 60 the term is about 2.27; at 40 it is
                // about −2.27, so the product then pulls moral down.
                double influenceMoral = 0.2273 * moral - 11.364; //influenceMoral doit être compris entre 0.01f et 2.2727 
                // The noise term is roughly zero at a noise percentage of 44 and about 4.25 at
                // 100.
                double influenceSon =
                    0.0759 * _parent.Salle.EtatSalleObjet.PourcentageBruit - 3.3409; //le double est entre 42 et 131
                double influenceSangFroid = (0.01 * sangFroidJoueur) + 0.9; //influenceSangFroid est compris entre 0.9f et 1.1
                //Si équipe favorable
                //on ne prend pas en compte le bruit si c'est l'équipe adverse qui marque un point (elle a déjà eu son dopage sur l'action committée par l'autre équipe)

                var moralUp = (influenceMoral * influenceSangFroid * coeffConfiance *
                               pourcentageAction);

                // Rank 0 always adds the noise term. Any other rank subtracts it only when it is
                // positive, so a quiet hall never raises that team's gain. For example, with moral
                // 60, composure and confidence 10, a block and noise 100, the gain is 2.27 × 1.2 +
                // 4.25 ≈ 6.98, and moral rises by 7.0.
                if (rangEquipeDuJoueur == 0)
                {
                    moralUp += influenceSon;
                }
                else
                {
                    if (influenceSon > 0) moralUp -= influenceSon;
                }
                

                //Nouveauté enervement
                var patience = (0.05 * joueur.ObjetJoueur.Mental.Patience) + 0.5;
                // With irritation 30, a block (1.2) and patience 10 (factor 1.0), irritation falls
                // by 3.6, to 26.4.
                var variationEnervement = (0.1 * joueur.Enervement) * pourcentageAction * patience;
                //fin nouveauté

                joueur.Moral += Math.Round(moralUp, 1);
                joueur.Enervement -= variationEnervement;
                return moralUp;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }

        /// <summary>
        /// Mirror of MoralUp that lowers moral and raises irritation. Regularity and confidence are
        /// inverted (20 minus the rating), so steadier, more confident players lose less. Rank 0
        /// adds the noise term to the loss, which deepens the drop in a loud hall. On an exception
        /// it logs and returns 0.
        /// </summary>
        protected double MoralDown(MatchJoue _parent, JoueurMatchJoue joueur, ActionMoralMatch action,
            int rangEquipeDuJoueur = 0)
        {
            try
            {
                //on calcule d'abord la diminution en fonction du type d'action
                double pourcentageAction = 1;
                // Blocked shots and missed field goals weigh 1.2, lost balls 1.1 and missed free
                // throws 1.05. Other actions keep 1.
                switch (action)
                {
                    case ActionMoralMatch.TirContre:
                        pourcentageAction = 1.2;
                        break;
                    case ActionMoralMatch.BallePerdue:
                        pourcentageAction = 1.1;
                        break;
                    case ActionMoralMatch.LFRate:
                        pourcentageAction = 1.05;
                        break;
                    case ActionMoralMatch.Tir3ptsRate:
                    case ActionMoralMatch.Tir2PtsRate:
                        pourcentageAction = 1.2;
                        break;
                }

                double moral = joueur.Moral;
                int regulariteMatch = 20 - joueur.ObjetJoueur.Attributs.RegulariteMatch;
                float confiance = 20 - joueur.ObjetJoueur.Mental.Confiance;
                double coeffConfiance = (0.01 * confiance) + 0.9; //varie entre 0.9 et 1.1
                double influenceMoral = 0.2273 * moral - 11.364;
                double influenceSon =
                    0.0759 * _parent.Salle.EtatSalleObjet.PourcentageBruit - 3.3409; //le double est entre 42 et 131
                double influenceRegularite = (0.01 * regulariteMatch) + 0.9; //influenceRegularite doit être compris entre 0.9 et 1.1
                //Si équipe favorable
                //on ne prend pas en compte le bruit si c'est l'équipe adverse qui marque un point (elle a déjà eu son dopage sur l'action committée par l'autre équipe)

                var moralDown = influenceMoral * influenceRegularite * coeffConfiance * pourcentageAction;
                if (rangEquipeDuJoueur == 0)
                {
                    moralDown += influenceSon;
                }
                else
                {
                    if (influenceSon > 0) moralDown -= influenceSon;
                }

                //Nouveauté enervement
                var patience = (0.05 * (20f - joueur.ObjetJoueur.Mental.Patience)) + 0.5;
                var variationEnervement = (0.07 * joueur.Enervement) * pourcentageAction * patience;
                //fin nouveauté

                joueur.Moral -= Math.Round(moralDown, 1);
                joueur.Enervement += variationEnervement;
                return moralDown;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }

        /// <summary>
        /// Empty hook that does nothing in the base element.
        /// </summary>
        protected virtual void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, double normeDeDeplacement)
        {
        }

        /// <summary>
        /// Each call moves a substitute's moral 0.0027555555 toward 55 and lowers irritation by the
        /// same step. A moral of exactly 55 is left unchanged. Exceptions are logged and swallowed.
        /// </summary>
        protected void MoralRemplacant(JoueurMatchJoue joueur)
        {
            try
            {
                if (joueur.Moral < 55)
                    joueur.Moral += 0.0027555555;
                else if (joueur.Moral > 55)
                    joueur.Moral -= 0.0027555555;

                joueur.Enervement -= 0.0027555555;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
        #endregion
    }
}

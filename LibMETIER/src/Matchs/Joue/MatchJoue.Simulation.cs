/*
 * Runs the match simulation of MatchJoue, one tick or one action at a time, on top of the shared
 * Score, EtatDuMatch, ActionPrecedente, _actionFuture and per-team state. SimulerUnTick first
 * checks the ten on-court players for expulsions and injuries and makes substitutions, then loops:
 * it handles the previous action, timeouts and the pending future action, moves players either
 * fully (with comments, referees and coaches) or in an accelerated pass, and then advances the
 * clocks. SimulerUneAction repeats single ticks until a future action is queued or the match ends.
 * Helpers pick the shooter from a cached weighted list, check shot permissions, resolve jersey
 * clashes by brightness, ease morale back toward 55 and find the ball holder now or at a past
 * tick.
 */
using System;
using System.Linq;

using System.Collections.Generic;


using LibBDD;


using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;


using LibLOCA;


using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue.Arbitres;


using LibMETIER.Matchs.Joue.Coachs;
using System.Diagnostics;
using LibTRANSVERSE.Helper;

using LibMETIER.Systemes;

using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense;

using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibMETIER.Statistiques;
using UnityEngine;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// <para>Contient l'ensemble des informations du match</para>
    /// <para>Equipe, joueurs et status de l'équipe</para>
    /// </summary>
    public partial class MatchJoue : Match
    {
        /// <summary>
        /// Builds the weighted shooter list for one team: each of the first five players adds his
        /// 1-based index (i + 1) as many times as his weight. The weight is Moyenne * 10 - 60,
        /// floored at 10, plus Next(-5, 15), which gives -5 to 14. Example: Moyenne 8 gives 80 - 60
        /// = 20; a draw of 3 makes 23 entries. Moyenne 6 gives 0, floored to 10, so after the noise
        /// the player has 5 to 24 entries, never fewer than 5.
        /// </summary>
        private void CalculerProbabiliteTirer(byte rang_equipe)
        {
            // A fresh list replaces any previous one for this team, so calling this again redraws
            // all the random noise.
            probabilitesJoueurQuiTire[rang_equipe] = new List<int>();

            for (int i = 0; i < 5; ++i)
            {
                double nb_probabilite = this.Equipes[rang_equipe].Joueurs[i].ObjetJoueur.Aptitudes.Moyenne * 10 - 60;
                if (nb_probabilite < 10)
                    nb_probabilite = 10;

                nb_probabilite = nb_probabilite + this.Aleatoire.Next(-5, 15);

                // Counting while j < nb_probabilite rounds a fractional weight up: 23.5 gives 24
                // entries, j = 0..23.
                int j = 0;
                while (j < nb_probabilite)
                {
                    probabilitesJoueurQuiTire[rang_equipe].Add(i + 1);
                    j++;
                }
            }
        }

        /// <summary>
        /// <para>Renvoi le joueur qui va tirer le ballon</para>
        /// </summary>
        /// <returns></returns>
        private int ChercherLeJoueurQuiVaTirer()
        {
            // Stays 0 if an exception is logged. Valid results are 1-based player indexes from 1
            // to 5.
            int info = 0;

            try
            {
                byte rang_equipe = this.GetRangEquipeQuiALaBalle();

                // The list is built on first need and then reused on later calls while it is
                // non-null and non-empty, so the random weights stay fixed between rebuilds.
                if (probabilitesJoueurQuiTire[rang_equipe] == null || probabilitesJoueurQuiTire[rang_equipe].Count == 0)
                    CalculerProbabiliteTirer(rang_equipe);

                // A uniform pick from the list makes each player's chance proportional to his
                // entry count. Example: entries 23, 10, 15, 12 and 20 total 80, so player 1 is
                // chosen with probability 23/80.
                info = probabilitesJoueurQuiTire[rang_equipe][this.Aleatoire.Next(0, probabilitesJoueurQuiTire[rang_equipe].Count)];

                // Next(0, 2) returns 0 or 1, so half the time a shooter who is neither INTERIEUR
                // nor CENTRE is replaced by a second draw. That second draw stands whatever the
                // new player's role, so inside players keep their first pick and the others shoot
                // somewhat less.
                if (this.Aleatoire.Next(0, 2) == 1 && this.Equipes[rang_equipe].Joueurs[info - 1].RoleDuJoueur != RolesBasket.INTERIEUR &&
                    !(this.Equipes[rang_equipe].Joueurs[info - 1].RoleDuJoueur == RolesBasket.CENTRE))
                    info = probabilitesJoueurQuiTire[rang_equipe][this.Aleatoire.Next(0, probabilitesJoueurQuiTire[rang_equipe].Count)];

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherLeJoueurQuiVaTirer"));
            }

            return info;
        }

        /// <summary>
        /// <para>Le joueur peut il tirer ?</para>
        /// </summary>
        /// <param name="systeme"></param>
        /// <param name="rang_equipe"></param>
        /// <returns></returns>
        private bool JoueurAutoriseATirer(Systeme systeme, int rang_equipe)
        {
            // Any TypeDeFinDuSysteme not listed in the switch leaves this false, so the player is
            // refused.
            bool joueurAutoriseATirer = false;

            // JoueurQuiTire is 1-based, the same as the indexes stored in
            // probabilitesJoueurQuiTire, hence the - 1.
            JoueurMatchJoue joueurConcerne = this.Equipes[rang_equipe].Joueurs[systeme.JoueurQuiTire - 1];

            // Each end-of-system type is checked against exactly one of the player's authorization
            // flags.
            switch (systeme.TypeDeFinDuSysteme)
            {
                case TypeFinDuSysteme.TIRDERRIERELARC:
                    if (joueurConcerne.TroisPtsAutorisation)
                        joueurAutoriseATirer = true;
                    break;
                case TypeFinDuSysteme.TIRDUSYSTEMEMILIEUDETERRAIN:
                    if (joueurConcerne.DeuxptsAutorisation)
                        joueurAutoriseATirer = true;
                    break;
                case TypeFinDuSysteme.PENETRATION:
                    if (joueurConcerne.PenetrationAutorisation)
                        joueurAutoriseATirer = true;
                    break;
                case TypeFinDuSysteme.TIRINTERIEUR:
                    if (joueurConcerne.TirInterieurAutorisation)
                        joueurAutoriseATirer = true;
                    break;
            }

            return joueurAutoriseATirer;
        }

        /// <summary>
        /// <para>Le joueur qui a la balle cherche un système à appliquer</para>
        /// <para>Fonction utilisé par l'IA</para>
        /// </summary>
        /// <returns></returns>
        public Systeme ChercherUnSystemeAAppliquer()
        {
            Systeme syst = null;
            try
            {        
                ///On cherche le temps à utiliser pour récupérer un système
                ///On cherche si le temps de l'horloge est supérieur aux 24s
                int info = this.Score.Horloge24;

                ///On regarde ensuite si il est supérieur au temps de l'horloge des 24s
                if (this.Score.QuartTempsTime < info)
                    info = this.Score.QuartTempsTime;

                // The time passed is the smaller of the 24-second clock and the quarter clock.
                // Example: Horloge24 14000 with QuartTempsTime 9000 passes 9000. The defence type
                // of the other team also steers the choice. Returns null if an exception is
                // logged.
                syst = this.ChercherSystemeEnFonctionDuTempsDeLaDefense(info, this.Equipes[this.GetRangEquipeQuiDefend()].TypeDefense);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherUnSystemeAAppliquer"));
            }

            return syst;
        }

        /// <summary>
        /// <para>Retourne le rang de l'équipe qui possède la balle</para>
        /// <para>[0] = equipe à domicile</para>
        /// <para>[1] = equipe à l'exterieur</para>
        /// </summary>
        /// <returns></returns>
        public byte GetRangEquipeQuiALaBalle()
        {
            return this.Score.EquipeQuiPossedeLaBalle;
        }

        /// <summary>
        /// <para>Retourne le rang de l'équipe qui défend la balle</para>
        /// <para>[0] = equipe à domicile</para>
        /// <para>[1] = equipe à l'exterieur</para>
        /// </summary>
        /// <returns></returns>
        public byte GetRangEquipeQuiDefend()
        {
            // The defending team is always the other rank from the one in possession.
            return Match.GetEquipeAutre(this.Score.EquipeQuiPossedeLaBalle);
        }

        /// <summary>
        /// <para>Verification des expulses</para>
        /// </summary>
        /// <returns></returns>
        private bool VerifierExpulses()
        {
            // Starts true and becomes false when any of the ten on-court players (first five of
            // each team) has reached FauteMax. So true means nobody has to leave, despite the
            // name. The loop conditions stop at the first such player. Example: with FauteMax 5, a
            // player with 5 fouls makes it false.
            bool expulses = true;

            try
            {
                int i, j;

                for (i = 0; i < 2 && expulses; i++)
                {
                    for (j = 0; j < 5 && expulses; j++)
                    {
                        // Written as "not below FauteMax", so any value equal to or above the
                        // limit counts.
                        if (!(this.Equipes[i].Joueurs[j].Stats.Fautes < this.Score.FauteMax))
                            expulses = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierExpulses"));
            }

            return expulses;
        }

        /// <summary>
        /// <para>Verification des blesses</para>
        /// </summary>
        /// <returns></returns>
        private bool VerifierBlesses()
        {
            // Same scheme as VerifierExpulses: true while all ten on-court players have Blesse
            // below 2, and false at the first one at 2 or more.
            bool blesses = true;

            try
            {
                int i, j;

                for (i = 0; i < 2 && blesses; i++)
                {
                    for (j = 0; j < 5 && blesses; j++)
                    {
                        if (!(this.Equipes[i].Joueurs[j].Blesse < 2))
                            blesses = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierBlesses"));
            }

            return blesses;
        }

        /// <summary>
        /// <para>Ajoute les statistiques à un joueur</para>
        /// </summary>
        /// <param name="_stats"></param>
        /// <param name="rang_equipe"></param>
        /// <param name="id_joueur"></param>
        /// <param name="stats_equipes"></param>
        public void AjouterStatistiques(StatistiquesJoueur _stats, int rang_equipe, int id_joueur, bool stats_equipes)
        {
            // Looks the player up by id within the team, adds the stats to him, and with
            // stats_equipes also adds them to the team totals.
            try
            {
                JoueurMatchJoue joueurCourant = this.Equipes[rang_equipe].Joueurs[this.Equipes[rang_equipe].RechercherRangJoueurAPartirDeLId(id_joueur)];

                joueurCourant.AddStat(_stats, false);

                if (stats_equipes)
                {
                    this.Equipes[rang_equipe].AddStat(_stats);

                    // The team evaluation is recomputed only in a non-accelerated game. In a
                    // simulated game IsGameSimulated is set and this step is skipped.
                    if (!this.IsGameSimulated)
                        ///On modifie l'evaluation en fonction des stats
                        this.Equipes[rang_equipe].CalculerEvaluation(false);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterStatistiques"));
            }
        }

        /// <summary>
        /// <para>Gère les couleurs de maillot</para>
        /// </summary>
        public void VerifierMaillot()
        {
            // Resolves a home/away clash by trying colour pairs in order: away secondary first,
            // then home secondary, then the away primary restored against the home secondary. If
            // all of these clash, both teams are forced to blue and red with white secondaries.
            try
            {
                if (CheckIf2ColorsAreSimilar(Equipes[0].CouleurMaillot, Equipes[1].CouleurMaillot))
                {
                    // Swapping primary and secondary keeps both colours, so a later swap can
                    // restore the original.
                    Color color = Equipes[1].CouleurMaillot;
                    this.Equipes[1].CouleurMaillot = this.Equipes[1].CouleurMaillot2;
                    this.Equipes[1].CouleurMaillot2 = color;

                    if (CheckIf2ColorsAreSimilar(Equipes[0].CouleurMaillot, Equipes[1].CouleurMaillot))
                    {
                        color = Equipes[0].CouleurMaillot;
                        this.Equipes[0].CouleurMaillot = this.Equipes[0].CouleurMaillot2;
                        this.Equipes[0].CouleurMaillot2 = color;

                        if (CheckIf2ColorsAreSimilar(Equipes[0].CouleurMaillot, Equipes[1].CouleurMaillot))
                        {
                            // This swap puts the away team back on its original primary. The pair
                            // now tested is home secondary against away primary, the last
                            // combination left to try.
                            color = Equipes[1].CouleurMaillot;
                            this.Equipes[1].CouleurMaillot = this.Equipes[1].CouleurMaillot2;
                            this.Equipes[1].CouleurMaillot2 = color;

                            if (CheckIf2ColorsAreSimilar(Equipes[0].CouleurMaillot, Equipes[1].CouleurMaillot))
                            {
                                // No similarity test is run after these forced colours.
                                this.Equipes[0].CouleurMaillot = Color.blue;
                                this.Equipes[1].CouleurMaillot = Color.red;

                                this.Equipes[0].CouleurMaillot2 = Color.white;
                                this.Equipes[1].CouleurMaillot2 = Color.white;
                            }
                        }
                    }
                }

                // Referees start with their usual pair and change only if one team's primary is
                // close to the referees' first colour.
                Color color_arbitre = Arbitres_CONSTANTES.CouleurMaillot1;
                Color color_arbitre2 = Arbitres_CONSTANTES.CouleurMaillot2;

                if (CheckIf2ColorsAreSimilar(Equipes[0].CouleurMaillot, color_arbitre) || CheckIf2ColorsAreSimilar(Equipes[1].CouleurMaillot, color_arbitre))
                {
                    // If a team is also close to the first alternative colour, the referees swap
                    // their usual primary and secondary instead of using the alternatives.
                    if (CheckIf2ColorsAreSimilar(Equipes[0].CouleurMaillot, Arbitres_CONSTANTES.CouleurMaillotAlternatif1) ||
                       CheckIf2ColorsAreSimilar(Equipes[1].CouleurMaillot, Arbitres_CONSTANTES.CouleurMaillotAlternatif1))
                    {
                        color_arbitre = Arbitres_CONSTANTES.CouleurMaillot2;
                        color_arbitre2 = Arbitres_CONSTANTES.CouleurMaillot1;
                    }
                    else
                    {
                        color_arbitre = Arbitres_CONSTANTES.CouleurMaillotAlternatif1;
                        color_arbitre2 = Arbitres_CONSTANTES.CouleurMaillotAlternatif2;
                    }
                }

                // All referees get the same pair.
                for (int i = 0; i < Arbitres.Count; ++i)
                {
                    this.Arbitres[i].CouleurMaillot = color_arbitre;
                    this.Arbitres[i].CouleurMaillot2 = color_arbitre2;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierMaillot"));
            }
        }

        /// <summary>
        /// Compares brightness only. Each Unity colour is reduced to 0.3 r + 0.59 g + 0.11 b, with
        /// components from 0 to 1. Hue and alpha are ignored, so two different hues of similar
        /// brightness count as similar.
        /// </summary>
        bool CheckIf2ColorsAreSimilar(Color color1, Color color2)
        {
            double gray1 = (0.11 * color1.b) + (0.59 * color1.g) + (0.3 * color1.r);
            double gray2 = (0.11 * color2.b) + (0.59 * color2.g) + (0.3 * color2.r);

            double graydiff = Math.Abs(gray1 - gray2);
            // The difference is scaled by 255 * 100 / 256, about 99.6, and the colours are similar
            // below 35, that is a brightness gap under about 0.351. Example: white 1.0 against red
            // 0.3 gives 69.7, so they are distinct. Red 0.3 against green 0.59 gives 28.9, so they
            // are similar.
            double div = graydiff * 255 * 100 / 256;
            return (div < 35);
        }


        /// <summary>
        /// <para>Gère les changements</para>
        /// </summary>
        public void GererChangements()
        {
            try
            {
                // All substitution logic runs in FaireLesChangements, built on this match.
                FaireLesChangements changements = new FaireLesChangements(this);
                changements.SOccuperDesChangements();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("GererChangements"));
            }
        }

        /// <summary>
        /// <para>Les joueurs et l'equipe retour a l'état d'équilibre moral</para>
        /// </summary>
        public void RetourMoralALEquilibre(float coefficient = 1)
        {
            // Goes over each team's whole roster up to NbJoueur, not only the five on court, and
            // then over its coach.
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < this.Equipes[i].NbJoueur; ++j)
                {
                    this.RetourMoralALEquilibreJoueur(this.Equipes[i].Joueurs[j],coefficient);
                }

                this.RetourMoralALEquilibreCoach(this.Equipes[i].Coach, coefficient);
            }
        }

        /// <summary>
        /// <para>Le joueur retour a l'état d'équilibre moral</para>
        /// </summary>
        public void RetourMoralALEquilibreJoueur(JoueurMatchJoue joueur, float coefficient = 1)
        {
            try
            {
                // Players with no recorded action are left unchanged.
                if (joueur.DernieresAction.Count > 0)
                {
                    LastActionJoueur lastActionJoueur = joueur.DernieresAction.Last();
                    // Only players whose last action is more than 70000 before Score.TempsEcoule,
                    // in the same unit, drift back toward equilibrium.
                    if (lastActionJoueur != null && Score.TempsEcoule - lastActionJoueur.TempsEcoule > 70000)
                    {
                        // Moral moves 1.4 * coefficient toward 55 and is clamped so it cannot
                        // overshoot. Example: Moral 56 with coefficient 1 gives 54.6, which is
                        // then set to 55. Moral exactly 55 is left alone.
                        if (joueur.Moral > 55)
                        {
                            joueur.Moral -= 1.4 * coefficient;
                            if (joueur.Moral < 55)
                                joueur.Moral = 55;
                        }
                        else if (joueur.Moral < 55)
                        {
                            joueur.Moral += 1.4 * coefficient;
                            if (joueur.Moral > 55)
                                joueur.Moral = 55;
                        }

                        // Enervement drops by the coefficient each call while it is above
                        // EnervementMin. Example: 10.5 with a minimum of 10 and coefficient 1
                        // gives 9.5.
                        if (joueur.Enervement > joueur.EnervementMin)
                        {
                            joueur.Enervement -= 1 * coefficient;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RetourMoralALEquilibreJoueur"));
            }
        }

        /// <summary>
        /// <para>Retourne a l'équilibre moral du coach</para>
        /// </summary>
        public void RetourMoralALEquilibreCoach(CoachMatchJoue coach,float coefficient = 1)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RetourMoralALEquilibreCoach"));
            }
        }

        /// <summary>
        /// <para>Un temps mort doit il être fait ?</para>
        /// </summary>
        /// <returns></returns>
        public bool TempsMortAFaire()
        {
            // Always false when TempsMortDemande equals 15. Otherwise true either when the
            // requesting rank is the team in possession and the state is ATT_STATUS_TEMPSMORT, or
            // whenever the state is APRES_TEMPSMORT, whatever the team.
            return this.Score.TempsMortDemande != (byte)15 &&
                ((this.Score.TempsMortDemande == this.Score.EquipeQuiPossedeLaBalle
                && this.EtatDuMatch == MatchsCST.ATT_STATUS_TEMPSMORT) || this.EtatDuMatch == MatchsCST.APRES_TEMPSMORT);
        }

        /// <summary>
        /// nb_ticks_a_simuler bounds the inner loop. isSimulationLongue is stored in
        /// _estCeUneSimulationLongue and also turns commentary off.
        /// </summary>
        public void SimulerUnTick(int nb_ticks_a_simuler, bool isSimulationLongue = false)
        {
            // These static path-finding costs are rewritten on every call, so any other value set
            // elsewhere between ticks is overwritten here.
            PathFinder_CONSTANTES.DELAI_RAFRAICHISSEMENT_MILLISECONDES_JOUEUR_NORMAL = 180;

            PathFinder_CONSTANTES.VALEUR_CASE = 1;
            PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR = 100;
            PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR_ECRAN = 150;
            PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN = 255;
            PathFinder_CONSTANTES.VALEUR_CASE_PROXIMITE_DEFENSEUR = 0;
            PathFinder_CONSTANTES.VALEUR_CASE_PROXIMITE_JOUEUR = 0;

            _estCeUneSimulationLongue = isSimulationLongue;

            MesureDuTemps.Start();
            int info = 0;
            try
            {
                // Cleared at the start of each call. If it is true by the future-action step, the
                // pending future action waits for a later tick.
                this.DesChangementsOntIlsEteEffectues = false;

                bool unChangementAEteFait = true;

                // Expulsions are checked before injuries and only one of the two is handled per
                // call. After the substitutions the same check runs again. If it still fails,
                // unChangementAEteFait turns false and the match goes to the forfeit check.
                if (!VerifierExpulses())
                {
                    info = MatchsCST.STOPTEMPS_EXPULSES;
                    this.EtatDuMatch = info;
                    this.GererChangements();
                    unChangementAEteFait = this.VerifierExpulses();
                    UnityEngine.Debug.LogWarning("Expulses, simulation_possible=" + unChangementAEteFait.ToString());
                }
                else if (!this.VerifierBlesses())
                {
                    info = MatchsCST.STOPTEMPS_BLESSES;
                    this.EtatDuMatch = info;
                    this.GererChangements();
                    unChangementAEteFait = this.VerifierBlesses();
                    UnityEngine.Debug.LogWarning("Blesses, simulation_possible=" + unChangementAEteFait.ToString());
                }

                if (unChangementAEteFait)
                {
                    // A handled expulsion or injury keeps its stop state. Since the loop needs
                    // FAIRETRAVAILLERLESJOUEURS, no tick is simulated in that call, but
                    // VerifierEncours still runs.
                    if(info != MatchsCST.STOPTEMPS_BLESSES && info != MatchsCST.STOPTEMPS_EXPULSES)
                        info = MatchsCST.FAIRETRAVAILLERLESJOUEURS;
                    
                    this.EtatDuMatch = info;

                    int i = 0;

                    // Runs while the state is FAIRETRAVAILLERLESJOUEURS, while no previous action
                    // is pending (the first pass always runs), and while i has not passed
                    // nb_ticks_a_simuler. i is increased inside, so with nb_ticks_a_simuler = 1
                    // there can be two passes: i becomes 1, the check 1 > 1 fails, and the loop
                    // ends only after i becomes 2.
                    while (info == MatchsCST.FAIRETRAVAILLERLESJOUEURS &&
                        (this.ActionPrecedente == null || i == 0) && !(i > nb_ticks_a_simuler)
                        )
                    {
                        i++;
                        
                        // The previous action is handled first and gives the state for the rest of
                        // this pass.
                        info = this.SimulerUnTickGererActionPrecedente(isSimulationLongue);
                        
                        // A timeout takes priority unless the pending future action is free
                        // throws. Substitutions are made, a TempsMort becomes the previous action,
                        // and the state becomes FUTUR_TEMPSMORT, which skips the future-action
                        // step below.
                        if (this.TempsMortAFaire() && !(this._actionFuture is FaireLancersFrancs))
                        {
                            this.GererChangements();
                            this.ActionPrecedente = new TempsMort(false, this);
                            info =  MatchsCST.FUTUR_TEMPSMORT;
                        }
                        else if (info == MatchsCST.APRES_TEMPSMORT)
                        {
                            this.GererChangements();
                        }

                        
                        // The future action is applied only when no stop or timeout state is set,
                        // the state is not 1, and no substitution happened in this call. The state
                        // is then read again from EtatDuMatch, since applying the action can
                        // change it.
                        if (info != MatchsCST.STOPTEMPS_EXPULSES && info != MatchsCST.STOPTEMPS_BLESSES && info != 1
                            && info != MatchsCST.FUTUR_TEMPSMORT && !this.DesChangementsOntIlsEteEffectues
                            )
                        {
                            this.SimulerUnTickGererActionFuture();
                            info = this.EtatDuMatch;
                        }

                        // Full mode runs, in order, the comments, pass sync, players, referees and
                        // coaches, then advances the clock by one tick interval. Accelerated mode
                        // moves the players in one pass and removes the ticks used times
                        // INTERVAL_TICK. Example: 12 ticks used removes 12 * INTERVAL_TICK.
                        if (info == MatchsCST.FAIRETRAVAILLERLESJOUEURS)
                        {
                            if (!this.IsGameSimulated)
                            {
                                this.SimulerUnTickGererLesCommentaires(isSimulationLongue);
                                this.SimulerUnTickSynchroniserLesPasses();
                                this.SimulerUnTickFaireTravaillerTousLesJoueurs();
                                this.SimulerUnTickFaireTravaillerLesArbitres();
                                this.SimulerUnTickFaireTravaillerLesCoachs();
                                info = this.SimulerUnTickGererLeTemps();
                            }
                            else
                            {
                                int nb_tics_consomme = this.SimulerUnTickFaireTravaillerTousLesJoueursEnAccelere();
                                info = this.SimulerUnTickGererLeTemps(Convert.ToInt32(nb_tics_consomme * Systemes_CONSTANTES.INTERVAL_TICK));
                            }
                            
                            // SimulerUnTickGererLeTemps returns 0 in every branch, and ends of
                            // quarter or of the 24 seconds reach the loop through
                            // ActionPrecedente, which stops it on the next condition check.
                            info = this.SimulerUnTickRetour(info);

                            this.EtatDuMatch = info;
                        }
                        else
                        {
                            this.EtatDuMatch = info;
                        }
                    }
                    // Runs once after the loop, whether or not any pass ran.
                    this.VerifierEncours();
                }
                else
                    this.DoitOnTerminerLeMatchParForfait();

                MesureDuTemps.Stop();
                DebugMatch("Fonction travail : " + MesureDuTemps.Elapsed.TotalMilliseconds + "ms","SIMULATION");

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " >  " + MethodInfoHelper.GetCurrentMethod("SimulerUnTick"));
            }
        }

        /// <summary>
        /// Repeats single-tick calls until the state is end of match or a forfeit, or until a
        /// non-null ActionFuture is left after a tick. Each call to SimulerUnTick(1) may run up to
        /// two inner passes.
        /// </summary>
        public void SimulerUneAction()
        {
            bool faireUneAction = true;

            while (faireUneAction)
            {
                this.SimulerUnTick(1);

                faireUneAction = this.EtatDuMatch != MatchsCST.FUTUR_FINDUMATCH
                    && this.EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY
                    && this.EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME;

                if (faireUneAction && this.ActionFuture != null)
                    faireUneAction = false;
            }

        }

        /// <summary>
        /// Accelerated movement: the team with the ball is handled first (k = 0), then the
        /// defenders, and the passes repeat until no attacker has objectives left or a previous
        /// action appears. Returns the ticks used while the clock runs. Example: a first pass where
        /// a dribble that holds the ball takes 8 ticks adds 8. A second pass where a pass takes 5
        /// ticks and creates ActionPrecedente adds those 5 instead, for a total of 13, and the loop
        /// stops.
        /// </summary>
        private int SimulerUnTickFaireTravaillerTousLesJoueursEnAccelere()
        {
            int info = 0;

            try
            {
                bool isMonteeDeBalle = false;
                string commentaire = string.Empty;

                ReqFaitTonBoulotJoueur req = new ReqFaitTonBoulotJoueur { Parent = this };

                // Fixed for the whole call even if possession changes during a pass, so the
                // attack/defence order and the repeat test both use this rank.
                byte rang_equipe = this.Score.EquipeQuiPossedeLaBalle;

                int[] rangs_equipe = new int[] { rang_equipe, Match.GetEquipeAutre(rang_equipe) };

                bool lancerToutLeProcessusAPartirDuJoueurAvecLaBalle = true;

                int nb_tours = 0;

                while (lancerToutLeProcessusAPartirDuJoueurAvecLaBalle)
                {
                    lancerToutLeProcessusAPartirDuJoueurAvecLaBalle = false;

                    ObjectifARealiser objectifDuJoueurAvecLaBalle = null;
                    JoueurMatchJoue joueurAvecLaBalle = null;

                    JoueurMatchJoue joueurCourant = null;
                    ObjectifARealiser objectifCourant = null;
                    int tempsConsommeActionEnCours = 0;
                    int tempsConsommeActionPrecedente = 0;

                    // Read once per pass, so time is counted or not for the whole pass according
                    // to the clock state at its start.
                    bool isTempsDefile = this.Score.IsTempsDefileActuellement;

                    for (int k = 0; k < rangs_equipe.Length; ++k) //Sens de parcourt des joueurs
                    {
                        int rang_equipe_du_joueur = rangs_equipe[k];

                        req.RangEquipeDuJoueurConcerne = this.Equipes[rang_equipe_du_joueur].RangEquipe;
                        req.RangEquipeAdverse = Match.GetEquipeAutre(req.RangEquipeDuJoueurConcerne);

                        // Stops at the first empty slot, so the players after a null slot are
                        // skipped.
                        for (int i = 0; i < 5 && this.Equipes[rang_equipe_du_joueur].Joueurs[i] != null; ++i)
                        {
                            joueurCourant = this.Equipes[rang_equipe_du_joueur].Joueurs[i];

                            if (joueurCourant.RechercherCountObjectifs() > 0)
                            {
                                objectifCourant = joueurCourant.GetObjectifARealiserEnCours();

                                req.JoueurConcerne = joueurCourant;

                                if (k == 0)
                                {
                                    // A shot or penetration by an attacker is held back and run
                                    // after all other players, so it starts from the ball holder's
                                    // last position.
                                    if (objectifCourant.ElementDESystemeAAccomplir is Tir || objectifCourant.ElementDESystemeAAccomplir is Penetration)
                                    {
                                        objectifDuJoueurAvecLaBalle = objectifCourant;
                                        joueurAvecLaBalle = joueurCourant;
                                    }
                                    else
                                    {
                                        // The duration is first computed from the current
                                        // position, and FaisTonBoulotRapidement may change it
                                        // through ref. info, the time counted so far in this call,
                                        // is passed in.
                                        int tempsConsommerParL_element = objectifCourant.ElementDESystemeAAccomplir.DureeElementEnTicks(req.JoueurConcerne.CurrentPosition);
                                        bool premierePassage = this.ActionPrecedente == null;

                                        SimulerUnTickGererLaFinDuBoulot(objectifCourant.ElementDESystemeAAccomplir.FaisTonBoulotRapidement(req, info, ref tempsConsommerParL_element), objectifCourant);

                                        // Detects that this element is what created the previous
                                        // action. Only then is its duration used as the pass time
                                        // instead of the ball-holding time.
                                        if (premierePassage && this.ActionPrecedente != null)
                                            tempsConsommeActionPrecedente = tempsConsommerParL_element;

                                        // Only elements that need the ball set the pass time. When
                                        // several do in one pass, the last one processed
                                        // overwrites the earlier ones.
                                        if (objectifCourant.ElementDESystemeAAccomplir.DoitPossederLaBalle)
                                            tempsConsommeActionEnCours = tempsConsommerParL_element;
                                    }

                                }
                                else
                                {
                                    // Defender work starts at 0 ticks and is never added to the
                                    // time.
                                    int tempsConsommerParL_element = 0;
                                    SimulerUnTickGererLaFinDuBoulot(objectifCourant.ElementDESystemeAAccomplir.FaisTonBoulotRapidement(req, info, ref tempsConsommerParL_element), objectifCourant);
                                }


                                if (objectifCourant.EstAtteint)
                                {
                                    // Remembers that a ball-advance element finished, so the
                                    // system setup can be checked after all passes.
                                    if (objectifCourant.ElementDESystemeAAccomplir is FondamentalOffensif &&
                                        ((FondamentalOffensif)objectifCourant.ElementDESystemeAAccomplir).IsMonteeDeBalle)
                                    {
                                        isMonteeDeBalle = true;
                                    }

                                    joueurCourant.TerminerLObjectifEnCours();
                                }

                                // Only the team with the ball can ask for another pass, and only
                                // when a player of that team still has an objective.
                                if (rang_equipe_du_joueur == rang_equipe && joueurCourant.RechercherCountObjectifs() > 0)
                                    lancerToutLeProcessusAPartirDuJoueurAvecLaBalle = true;
                            }
                        }
                    }

                    if (objectifDuJoueurAvecLaBalle != null)
                    {
                        // The duration is measured from the last position of the player with the
                        // ball.
                        int tempsConsommerParL_element = objectifDuJoueurAvecLaBalle.ElementDESystemeAAccomplir.DureeElementEnTicks(joueurAvecLaBalle.GetLastPosition());

                        req.JoueurConcerne = joueurAvecLaBalle;
                        req.RangEquipeDuJoueurConcerne = rang_equipe;

                        SimulerUnTickGererLaFinDuBoulot(objectifDuJoueurAvecLaBalle.ElementDESystemeAAccomplir.FaisTonBoulotRapidement(req, info, ref tempsConsommerParL_element), objectifDuJoueurAvecLaBalle);

                        tempsConsommeActionEnCours = tempsConsommerParL_element;

                        if (objectifDuJoueurAvecLaBalle.EstAtteint)
                            joueurAvecLaBalle.TerminerLObjectifEnCours();
                    }

                    // Per pass, the time of the element that created the previous action wins over
                    // the ball-holding time. Nothing is added while the clock is stopped.
                    if (isTempsDefile)
                    {
                        if (tempsConsommeActionPrecedente > 0)
                            info += tempsConsommeActionPrecedente;
                        else
                            info += tempsConsommeActionEnCours;
                    }

                    // A previous action ends the accelerated movement even if attackers still have
                    // objectives.
                    if (this.ActionPrecedente != null)
                    {
                        lancerToutLeProcessusAPartirDuJoueurAvecLaBalle = false;
                    }

                    nb_tours++;
                }

                // Once a ball advance has ended, the system is set up only when none of the five
                // attackers still has a ball-advance element in progress.
                if (isMonteeDeBalle)
                {
                    bool tousLesJoueursAttendentLeSysteme = true;

                    byte rangEquipeJoueurQuiAlaBalle = this.GetRangEquipeQuiALaBalle();

                    for (int i = 0; i < 5 && tousLesJoueursAttendentLeSysteme; ++i)
                    {
                        FondamentalBasket elementDuJoueur = this.Equipes[rangEquipeJoueurQuiAlaBalle].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;

                        if (elementDuJoueur != null && elementDuJoueur is FondamentalOffensif && ((FondamentalOffensif)elementDuJoueur).IsMonteeDeBalle)
                            tousLesJoueursAttendentLeSysteme = false;
                    }

                    if (tousLesJoueursAttendentLeSysteme)
                    {
                        this.MettreEnPlaceLeSysteme();
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SimulerUnTickFaireTravaillerTousLesJoueursEnAccelere"));
            }

            return info;
        }

        private void SimulerUnTickGererActionFuture()
        {
            try
            {
                // Applies the queued action once and then clears it, so it cannot run twice, and
                // flags the display for an update.
                if (this._actionFuture != null)
                {
                    this._actionFuture.MettreEnPlaceLAction();
                    // Checked again before logging, so if MettreEnPlaceLAction cleared the field
                    // no log is written.
                    if (_actionFuture != null)
                        LibTRANSVERSE.Helper.Monitoring.Info("action future traitee :" + _actionFuture.ToString(), "simulerUnTickGererActionFuture match");
                    _actionFuture = null;
                    this.MajDeLIHM = true;
                    this.VerifierEncours();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SimulerUnTickGererActionFuture"));
            }
        }

        private void SimulerUnTickGererLesCommentaires(bool NePasAfficherLesCommentaires)
        {
            try
            {
                // SimulerUnTick passes isSimulationLongue here, so long simulations add no
                // commentary.
                if (!NePasAfficherLesCommentaires)
                {
                    byte rangequipe = GetRangEquipeQuiALaBalle();

                    for (int i = 0; i < 5 && this.Equipes[rangequipe].Joueurs[i] != null; ++i)
                    {
                        ObjectifARealiser objectif = this.Equipes[rangequipe].Joueurs[i].GetObjectifARealiserEnCours();

                        // Only attackers whose current element holds the ball can comment, on its
                        // first iteration or when forced, and only if the element allows a
                        // comment.
                        if (objectif != null && objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle &&
                            (objectif.ElementDESystemeAAccomplir.NombreIterations == 0 || objectif.ElementDESystemeAAccomplir.ForcerCommentaire) &&
                            objectif.ElementDESystemeAAccomplir.UnCommentaireEstIlPossible)
                        {
                            string commentaire = objectif.ElementDESystemeAAccomplir.GetCommentaire(new ReqCommentaire { JoueurConcerne = this.Equipes[rangequipe].Joueurs[i], Parent = this, RangEquipeDuJoueurConcerne = rangequipe });

                            // An empty text, or one equal to the last comment, is dropped so the
                            // same line is not repeated.
                            if (commentaire.Length > 0 && commentaire != this.Score.GetLastCommentaire().TexteDuCommentaire)
                                this.Score.AjouterUnCommentaire(new Commentaire(this.BallonDuMatch.GetEnCours(), rangequipe, this.Score.TempsEcoule, commentaire));

                            // The force flag is reset even when the comment was dropped.
                            objectif.ElementDESystemeAAccomplir.ForcerCommentaire = false;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SimulerUnTickGererLesCommentaires"));
            }
        }

        private int SimulerUnTickGererLeTemps(int temps_a_enlever = 0)
        {
            int info = 0;

            try
            {
                // When the clock is stopped no time passes, but the score state is still recorded
                // below.
                if (this.Score.IsTempsDefileActuellement)
                {
                    int tps_max_quartTemps = this.Score.GetTempsRestantQuartTemps();
                    int tps_restant24secondes = this.Score.GetTempsRestant24Secondes();

                    // 0 means one standard tick interval. Accelerated mode passes its own count of
                    // ticks used.
                    if (temps_a_enlever == 0)
                        temps_a_enlever = Convert.ToInt32(LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK);

                    ActionTerminee actionPrecedente = null;
                    // When both clocks would run out within the step, the end of the quarter takes
                    // precedence and the full rest of the quarter is removed. Example: a step of
                    // 100 with 60 left in the quarter and 80 on the 24 seconds removes 60 and
                    // creates FinQuartTemps.
                    if (tps_max_quartTemps < temps_a_enlever && tps_restant24secondes < temps_a_enlever)
                    {
                        temps_a_enlever = tps_max_quartTemps;
                        this.AjouterUnBruitage(this.BallonDuMatch.GetEnCours() - 1, Bruitage.TypeDeBruitage.FIN_QUARTTEMPS);
                        actionPrecedente = new FinQuartTemps(false, this);
                    }
                    else if (tps_restant24secondes < temps_a_enlever)
                    {
                        temps_a_enlever = tps_restant24secondes;
                        actionPrecedente = new Fin24Secondes(false, this);
                    }
                    else if (temps_a_enlever > tps_max_quartTemps)
                    {
                        temps_a_enlever = tps_max_quartTemps;
                        this.AjouterUnBruitage(this.BallonDuMatch.GetEnCours() - 1, Bruitage.TypeDeBruitage.FIN_QUARTTEMPS);
                        actionPrecedente = new FinQuartTemps(false, this);
                    }
                    else
                    {
                        info = 0;
                    }

                    // The score clocks and the players' playing time get the same clamped amount.
                    this.Score.FairePasserLeTemps(temps_a_enlever);

                    this.TempsJoueurs(temps_a_enlever);

                    // The end-of-period action is set only after the time has passed, so it starts
                    // from the updated clocks.
                    if (actionPrecedente != null)
                    {
                        this.ActionPrecedente = actionPrecedente;
                    }
                }

                // A score snapshot is added on every call, even with the clock stopped.
                this.Score.AjouterEtatScoreActuel();

                this.VerifierEncours();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SimulerUnTickGererLeTemps"));
            }

            return info;
        }        

        /// <summary>
        /// <para>Retourne le rang du joueur qui a la balle</para>
        /// </summary>
        /// <returns></returns>
        public int GetRangDuJoueurQuiALaBalle()
        {
            // Returns the lowest index among the five attackers whose current element is a pass or
            // holds the ball, or -1 if there is none.
            int rang = -1;

            try
            {
                byte rang_equipe = this.GetRangEquipeQuiALaBalle();
                for (int i = 0; i < 5 && rang == -1; ++i)
                {
                    ObjectifARealiser objectif = null;

                    if ((objectif = this.Equipes[rang_equipe].Joueurs[i].GetObjectifARealiserEnCours()) != null &&
                        (objectif.ElementDESystemeAAccomplir is Passe || objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle)
                        )
                    {
                        rang = i;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDuJoueurQuiALaBalle")); 
            }

            return rang;
        }
        /// <summary>
        /// <para>Retourne le rang du joueur qui a la balle pour les interceptions</para>
        /// </summary>
        /// <returns></returns>
        public int GetRangDuJoueurQuiALaBallePourInterception()
        {
            // Like GetRangDuJoueurQuiALaBalle, but it needs a ball-holding element and excludes
            // receiving a pass, taking a rebound and shooting. A pass counts only if it holds the
            // ball. Returns -1 when no attacker matches.
            int rang = -1;

            try
            {
                int rang_equipe = this.GetRangEquipeQuiALaBalle();
                for (int i = 0; i < 5 && rang == -1; ++i)
                {
                    ObjectifARealiser objectif = null;

                    if ((objectif = this.Equipes[rang_equipe].Joueurs[i].GetObjectifARealiserEnCours()) != null && objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle &&
                        !(objectif.ElementDESystemeAAccomplir is ReceptionPasse) && !(objectif.ElementDESystemeAAccomplir is PrendreLeRebond) && !(objectif.ElementDESystemeAAccomplir is Tir)
                        )
                    {
                        rang = i;
                    }
                        
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDuJoueurQuiALaBallePourInterception"));
            }

            return rang;
        }

        /// <summary>
        /// <para>Retourne le rang du joueur qui a la balle à une iteration donnée</para>
        /// </summary>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public int GetRangDuJoueurQuiALaBalle(int match_en_cours)
        {
            int rang = -1;

            try
            {
                // Reads the team in possession from the score snapshot recorded for that tick, not
                // from the current Score.
                int rang_equipe = this.Score.GetEtatScoreFromTick(match_en_cours).RangEquipeQuiPossedeLaBalle;

                for (int i = 0; i < 5 && rang == -1; ++i)
                {
                    FondamentalBasket action_associee = null;

                    // Uses each player's recorded state at that tick. If ActionAssociee is not a
                    // FondamentalBasket, the cast throws, the exception is logged, and -1 is
                    // returned.
                    if ((action_associee = (FondamentalBasket)this.Equipes[rang_equipe].Joueurs[i].GetEtatFromTicks(match_en_cours).ActionAssociee) != null &&
                        (action_associee is Passe || action_associee.DoitPossederLaBalle)
                        )
                    {
                        rang = i;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDuJoueurQuiALaBalle"));
            }

            return rang;
        }

        /// <summary>
        /// <para>Retourne le rang de l'arbitre qui a la balle à une iteration donnée</para>
        /// </summary>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public int GetRangDeLArbitreQuiALaBalle(int match_en_cours)
        {
            int rang = -1;

            try
            {
                // Same scan over all referees at a recorded tick: the first one whose element then
                // was a PasseAUnJoueur or held the ball, or -1 if none.
                for (int i = 0; i < this.Arbitres.Count && rang == -1; ++i)
                {
                    FondamentalBasket action_associee = null;

                    if ((action_associee = (FondamentalBasket)this.Arbitres[i].GetEtatFromTicks(match_en_cours).ActionAssociee) != null &&
                        (action_associee is LibMETIER.Systemes.ElementsSystemes.Arbitres.PasseAUnJoueur || action_associee.DoitPossederLaBalle)
                        )
                    {
                        rang = i;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDeLArbitreQuiALaBalle"));
            }

            return rang;
        }
        
    }
}

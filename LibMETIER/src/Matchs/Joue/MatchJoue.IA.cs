/*
 * Runs the computer coach of a match in progress for one or both teams. It decides intentional
 * fouls, the defensive scheme and aggressiveness, whether to calm an angry player, and
 * substitutions. FaireLesTactiquesDeLIA picks which teams to drive, and
 * FaireLesTactiquesDeLIAPourUneEquipeDonnee runs the steps for one team in a fixed order. Every
 * substitution path ends in ChangerDeuxJoueurs, which appends to the team's queue in
 * Score.Changement. EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu reads that queue so a court slot
 * is never queued twice. Roster indices 0 to 4 are the court slots, mapped to positions from
 * meneur to pivot, and indices 5 and up are the bench.
 */
using System;
using System.Linq;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue : Match
    {
        #region FONCTIONS PRINCIPALES

        #region ENTRAINEUR IA


        /// <summary>
        /// Takes off a court player who has been on long enough when a rested bench player at the
        /// same position has a higher Moyenne, and returns nb plus one per newly queued swap. nb is
        /// the caller's running count of substitutions, and nothing is tried once it has reached 3.
        /// The court-time test passes when TempsEcoule minus TempsTerrain exceeds 150000, or
        /// exceeds 30000 once the current quarter is at least the rules' NbQuartTemps.
        /// </summary>
        private int ChangerTalent(Byte index_equipe, int nb)
        {
            try
            {
                if (nb < 3)
                {
                    int a = 0;
                    JoueurMatchJoue joueur_de_cette_equipe = null;
                    JoueurMatchJoue autre_joueur_de_cette_equipe = null;

                    #region essant

                    // a walks the five court slots, and nb is re-read on each pass so swaps made
                    // earlier in this call can end the loop.
                    while (a < 5 && !(nb > 3))
                    {
                        joueur_de_cette_equipe = this.Equipes[index_equipe].Joueurs[a];
                        if (this.Score.TempsEcoule - joueur_de_cette_equipe.TempsTerrain > Convert.ToInt64(150000) ||
                            this.Score.TempsEcoule - joueur_de_cette_equipe.TempsTerrain > Convert.ToInt64(30000) &&
                            !(this.Score.QuartTempsActuel < this.Score.ReglesDuMatch.NbQuartTemps))
                        {
                            var rang = -1;
                            // talent starts at the court player's own Moyenne, so a bench player
                            // must beat him, and each better candidate raises the bar. For
                            // example, a starter at 70 with bench Moyennes of 72 then 75 leaves
                            // rang on the 75 player.
                            var talent = joueur_de_cette_equipe.ObjetJoueur.Moyenne;

                            #region meneur

                            if (a == 0)
                            {
                                var b = 5;
                                while (b < this.Equipes[index_equipe].NbJoueur)
                                {
                                    autre_joueur_de_cette_equipe = this.Equipes[index_equipe].Joueurs[b];
                                    // A meneur candidate needs Fatigue above 88, or above 80 in a
                                    // quarter at or past NbQuartTemps with QuartTempsTime under
                                    // 180000. He also needs meneur aptitude of at least 80, must
                                    // not be expelled, and must be under FauteMax fouls.
                                    // ChangerFatigue takes off players whose Fatigue is under 80,
                                    // so the code treats a higher value as fitter.
                                    if ((autre_joueur_de_cette_equipe.Fatigue > 88 ||
                                         (autre_joueur_de_cette_equipe.Fatigue > 80 &&
                                          this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps &&
                                          this.Score.QuartTempsTime < 180000)) &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80 &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Moyenne > talent &&
                                        !autre_joueur_de_cette_equipe.IsExpulse &&
                                        autre_joueur_de_cette_equipe.Stats.Fautes < this.Score.FauteMax)
                                    {
                                        talent = this.Equipes[index_equipe].Joueurs[b].ObjetJoueur.Moyenne;
                                        rang = b;
                                    }
                                    b++;
                                }

                                if (rang > -1)
                                {
                                    // ChangerDeuxJoueurs returns false when this slot already has
                                    // a queued replacement, so nb only grows for new swaps.
                                    if (ChangerDeuxJoueurs(index_equipe, a, rang)) nb++;
                                }
                            }

                            #endregion

                            #region arriere

                            else if (a == 1)
                            {
                                var b = 5;
                                while (b < this.Equipes[index_equipe].NbJoueur)
                                {
                                    autre_joueur_de_cette_equipe = this.Equipes[index_equipe].Joueurs[b];
                                    // Same test as the meneur slot but on arriere aptitude. Both
                                    // guard slots share the 88 threshold, while the frontcourt
                                    // slots below use 91.
                                    if ((autre_joueur_de_cette_equipe.Fatigue > 88 ||
                                         (autre_joueur_de_cette_equipe.Fatigue > 80 &&
                                          this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps &&
                                          this.Score.QuartTempsTime < 180000)) &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80 &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Moyenne > talent &&
                                        !autre_joueur_de_cette_equipe.IsExpulse &&
                                        autre_joueur_de_cette_equipe.Stats.Fautes < this.Score.FauteMax)
                                    {
                                        talent = autre_joueur_de_cette_equipe.ObjetJoueur.Moyenne;
                                        rang = b;
                                    }
                                    b++;
                                }

                                if (rang > -1) if (ChangerDeuxJoueurs(index_equipe, a, rang)) nb++;
                            }

                            #endregion

                            #region ailier

                            else if (a == 2 ||
                                     (a == 3 && this.Equipes[index_equipe].Type_formation == 1))
                            {
                                // Slot 2 is always handled as a wing. Slot 3 is handled as a wing
                                // only when Type_formation is 1, and the interieur branch handles
                                // it under 0. With any other formation value, slot 3 is never
                                // checked.
                                var b = 5;
                                while (b < this.Equipes[index_equipe].NbJoueur)
                                {
                                    autre_joueur_de_cette_equipe = this.Equipes[index_equipe].Joueurs[b];
                                    // Outside the late-quarter window, wing candidates need
                                    // Fatigue above 91, a stricter bar than the guards' 88.
                                    if ((autre_joueur_de_cette_equipe.Fatigue > 91 ||
                                         (autre_joueur_de_cette_equipe.Fatigue > 80 &&
                                          this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps &&
                                          this.Score.QuartTempsTime < 180000)) &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80 &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Moyenne > talent &&
                                        !autre_joueur_de_cette_equipe.IsExpulse &&
                                        autre_joueur_de_cette_equipe.Stats.Fautes < this.Score.FauteMax)
                                    {
                                        talent = this.Equipes[index_equipe].Joueurs[b].ObjetJoueur.Moyenne;
                                        rang = b;
                                    }
                                    b++;
                                }

                                if (rang > -1) if (ChangerDeuxJoueurs(index_equipe, a, rang)) nb++;
                            }

                            #endregion

                            #region interieur

                            else if (a == 3 &&
                                     this.Equipes[index_equipe].Type_formation == 0)
                            {
                                // Reached for slot 3 only under Type_formation 0, and ranks
                                // candidates by interieur aptitude.
                                var b = 5;
                                while (b < this.Equipes[index_equipe].NbJoueur)
                                {
                                    autre_joueur_de_cette_equipe = this.Equipes[index_equipe].Joueurs[b];
                                    if ((autre_joueur_de_cette_equipe.Fatigue > 91 ||
                                         (autre_joueur_de_cette_equipe.Fatigue > 80 &&
                                          this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps &&
                                          this.Score.QuartTempsTime < 180000)) &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80 &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Moyenne > talent &&
                                        !autre_joueur_de_cette_equipe.IsExpulse &&
                                        autre_joueur_de_cette_equipe.Stats.Fautes < this.Score.FauteMax)
                                    {
                                        talent = this.Equipes[index_equipe].Joueurs[b].ObjetJoueur.Moyenne;
                                        rang = b;
                                    }
                                    b++;
                                }

                                if (rang > -1) if (ChangerDeuxJoueurs(index_equipe, a, rang)) nb++;
                            }

                            #endregion

                            #region pivot

                            else if (a == 4)
                            {
                                // The last court slot is filled by pivot aptitude, with the same
                                // 91 and 80 Fatigue bars as the other frontcourt slots.
                                var b = 5;
                                while (b < this.Equipes[index_equipe].NbJoueur)
                                {
                                    autre_joueur_de_cette_equipe = this.Equipes[index_equipe].Joueurs[b];
                                    if ((autre_joueur_de_cette_equipe.Fatigue > 91 ||
                                         (autre_joueur_de_cette_equipe.Fatigue > 80 &&
                                          this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps &&
                                          this.Score.QuartTempsTime < 180000)) &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80 &&
                                        autre_joueur_de_cette_equipe.ObjetJoueur.Moyenne > talent &&
                                        !autre_joueur_de_cette_equipe.IsExpulse &&
                                        autre_joueur_de_cette_equipe.Stats.Fautes < this.Score.FauteMax)
                                    {
                                        talent = this.Equipes[index_equipe].Joueurs[b].ObjetJoueur.Moyenne;
                                        rang = b;
                                    }
                                    b++;
                                }
                                if (rang > -1) if (ChangerDeuxJoueurs(index_equipe, a, rang)) nb++;
                            }

                            #endregion
                        }
                        a++;
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Logs and falls through, so nb returns with any swaps counted before the failure.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChangerTalent)));
            }
            return (nb);
        }

        /// <summary>
        /// True when the team's queue in Score.Changement already holds an entry for court slot
        /// rang_joueur. ChangerDeuxJoueurs and the selection loops use this so each slot has at
        /// most one pending substitution.
        /// </summary>
        private bool EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu(byte rang_joueur, byte rang_equipe)
        {
            var countOF = this.Score.Changement[rang_equipe].Where(u => u.Item2 == rang_joueur).Count();
            return countOF > 0;
        }

        /// <summary>
        /// Randomly rests tired court players. A slot qualifies when it has no queued replacement,
        /// its Fatigue is under 80, and TempsEcoule minus TempsTerrain exceeds 40000. It is then
        /// acted on with a one-in-four chance per call. Returns nb plus one per queued swap, with
        /// the same nb rules as ChangerTalent.
        /// </summary>
        private int ChangerFatigue(Byte index_equipe, int nb)
        {
            try
            {
                if (nb < 3)
                {
                    int i = 0;
                    while (i < 5 && !(nb > 3))
                    {
                        if (
                            !EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu((byte)i, index_equipe)
                            &&
                            this.Equipes[index_equipe].Joueurs[i].Fatigue < 80 &&
                            this.Score.TempsEcoule - this.Equipes[index_equipe].Joueurs[i].TempsTerrain >
                            Convert.ToInt64(40000))
                        {
                            // Next(0, 4) yields 0 to 3, so only a draw of 0, one time in four,
                            // goes on.
                            if (this.Aleatoire.Next(0, 4) == 0)
                            {
                                // The position-exact search runs first. The wider grouped search,
                                // autreposte 1, is only used when the player's Fatigue is under
                                // 70, below the 80 entry bar.
                                int rang = ChercherRemplacant(index_equipe, i, 0);
                                if (rang == -1 && this.Equipes[index_equipe].Joueurs[i].Fatigue < 70)
                                {
                                    rang = ChercherRemplacant(index_equipe, i, 1);
                                }

                                if (rang > -1)
                                {
                                    // e is how much higher the outgoing player's EtatCivil.Moyenne
                                    // is than the replacement's.
                                    var e = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.EtatCivil.Moyenne -
                                            this.Equipes[index_equipe].Joueurs[rang].ObjetJoueur.EtatCivil.Moyenne;
                                    // The swap is made unless the outgoing player is better by 1
                                    // or more in a quarter at or past NombreDeQuartsTemps. That
                                    // veto is lifted when his Fatigue is under 70 and
                                    // QuartTempsTime is above 180000. For example, e = 3 in that
                                    // quarter with Fatigue 75 keeps him on, while Fatigue 65 with
                                    // QuartTempsTime 200000 sends the replacement in.
                                    if (!(!(e < 1) && this.Score.QuartTempsActuel >= this.Score.NombreDeQuartsTemps) ||
                                        this.Equipes[index_equipe].Joueurs[i].Fatigue < 70 &&
                                        this.Score.QuartTempsActuel >= this.Score.NombreDeQuartsTemps &&
                                        this.Score.QuartTempsTime > 180000)
                                    {
                                        if (ChangerDeuxJoueurs(index_equipe, i, rang)) nb++;
                                    }
                                }
                            }
                        }
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChangerFatigue)));
            }
            return (nb);
        }

        /// <summary>
        /// Returns the bench index of the best replacement for court slot ancienj, or -1 when none
        /// fits. The slot number plus one gives the position, 1 for meneur up to 5 for pivot, so
        /// slot 3 is always treated as interieur here. A candidate must be on the bench, not
        /// expelled, under FauteMax fouls and have Blesse equal to 0. The highest
        /// ObjetJoueur.Moyenne among those with at least 80 in that position's aptitude wins. When
        /// autreposte is 1 and nobody qualifies, a second pass widens the net to a position group.
        /// </summary>
        private int ChercherRemplacant(Byte index_equipe, int ancienj, int autreposte)
        {
            int rang = -1;
            try
            {
                var type_poste = ancienj + 1;
                var blesseBon = 0;
                var b = 5;
                // talent starts at 0, so any qualifying player with a positive Moyenne beats it.
                // Ties keep the earlier bench index because the test is strictly greater.
                var talent = 0d;
                JoueurMatchJoue un_joueur_de_l_equipe = null;

                #region style

                while (b < this.Equipes[index_equipe].NbJoueur)
                {
                    un_joueur_de_l_equipe = this.Equipes[index_equipe].Joueurs[b];
                    if (!un_joueur_de_l_equipe.IsExpulse &&
                        un_joueur_de_l_equipe.Stats.Fautes < this.Score.FauteMax &&
                        un_joueur_de_l_equipe.Blesse == blesseBon)
                    {
                        if (type_poste == 1 && !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_meneur < 80))
                        {
                            if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                            {
                                rang = b;
                                talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (type_poste == 2 &&
                                 !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_arriere < 80))
                        {
                            if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                            {
                                rang = b;
                                talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (type_poste == 3 &&
                                 !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_ailier < 80))
                        {
                            if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                            {
                                rang = b;
                                talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (type_poste == 4 &&
                                 !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_interieur < 80))
                        {
                            if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                            {
                                rang = b;
                                talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (type_poste == 5 &&
                                 !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_pivot < 80))
                        {
                            if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                            {
                                rang = b;
                                talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                            }
                        }
                    }
                    b++;
                }

                #endregion

                #region total

                // Grouped fallback. For slots 0 to 2, a player with meneur, arriere or ailier
                // aptitude of at least 80 fits; for slots 3 and 4, one with interieur or pivot of
                // at least 80. talent is reset so the best of this wider group wins. For example,
                // a player with pivot 70 and interieur 85 is rejected for slot 4 by the first pass
                // but accepted here.
                if (autreposte == 1 && rang == -1)
                {
                    b = 5;
                    talent = 0;
                    while (b < this.Equipes[index_equipe].NbJoueur)
                    {
                        un_joueur_de_l_equipe = this.Equipes[index_equipe].Joueurs[b];
                        if (!un_joueur_de_l_equipe.IsExpulse &&
                            un_joueur_de_l_equipe.Stats.Fautes < this.Score.FauteMax &&
                            un_joueur_de_l_equipe.Blesse == blesseBon)
                        {
                            if (type_poste <= 3 &&
                                (!(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_meneur < 80 &&
                                   un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_arriere < 80) ||
                                 !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_ailier < 80)))
                            {
                                if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                                {
                                    rang = b;
                                    talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                                }
                            }
                            else if (type_poste > 3 &&
                                     (un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80 ||
                                      !(un_joueur_de_l_equipe.ObjetJoueur.Aptitudes.Aptitude_pivot < 80)))
                            {
                                if (un_joueur_de_l_equipe.ObjetJoueur.Moyenne > talent)
                                {
                                    rang = b;
                                    talent = un_joueur_de_l_equipe.ObjetJoueur.Moyenne;
                                }
                            }
                        }

                        b++;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // On failure, rang keeps whatever index had been found before the exception.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChercherRemplacant)));
            }

            return (rang);
        }

        /// <summary>
        /// Queues remplacant to come in for court slot ancienj and gives him the outgoing player's
        /// AgressiviteDefensive, stamped with the current TempsEcoule. Returns false only when
        /// ancienj already has a queued replacement; once that check passes, the return value is
        /// true.
        /// </summary>
        private bool ChangerDeuxJoueurs(Byte equipe, int ancienj, int remplacant)
        {
            try
            {
                // si on a deja prevu qu'il soit remplace
                if (EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu((byte)ancienj, equipe))
                {
                    return false;
                }
                this.Equipes[equipe].Joueurs[remplacant].ChangerDAgressivite(
                    this.Equipes[equipe].Joueurs[ancienj].AgressiviteDefensive, this.Score.TempsEcoule, true, true);
                // The queue entry records the incoming player's IdJoueur and the outgoing court
                // slot as a byte.
                this.Score.Changement[equipe].Add(new TupleSubstitutePlayer(
                    this.Equipes[equipe].Joueurs[remplacant].ObjetJoueur.EtatCivil.IdJoueur,
                    (byte)ancienj));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChangerDeuxJoueurs)));
            }

            return true;
        }

        /// <summary>
        /// Forces replacements for court players who cannot continue. A first pass marks every
        /// roster player with FauteMax fouls or more as expelled. It then counts expelled court
        /// players (e), court players with Blesse 2 (f), and bench players who are neither expelled
        /// nor at Blesse 2 (menaces). Then up to six passes over the court slots queue
        /// replacements, with a looser rule each time for who may come in.
        /// </summary>
        private void ChangementExpulseBlesseIA(Byte index_equipe)
        {
            try
            {
                var g = 1;
                var nb_try = 0;
                var b = 0;
                var d = 0;
                var e = 0;
                var f = 0;
                var menaces = 0;
                // Marking the whole roster here means the later bench searches, which check
                // IsExpulse but not fouls, also skip players who reached the limit.
                while (b < this.Equipes[index_equipe].NbJoueur)
                {
                    //Probleme si pas assez de remplacants
                    if (this.Equipes[index_equipe].Joueurs[b].Stats.Fautes >= this.Score.FauteMax)
                    {
                        this.Equipes[index_equipe].Joueurs[b].IsExpulse = true;
                    }
                    if (b <= 4)
                    {
                        // Each court player falls into at most one count: expelled first, then
                        // Blesse 2, then any lighter injury.
                        if (this.Equipes[index_equipe].Joueurs[b].IsExpulse)
                            e += 1;
                        else if (this.Equipes[index_equipe].Joueurs[b].Blesse == 2)
                            f += 1;
                        else if (this.Equipes[index_equipe].Joueurs[b].Blesse > 0)
                            d += 1;
                    }
                    else
                    {
                        // menaces includes bench players with a lighter injury, since only Blesse
                        // 2 and expulsion exclude them.
                        if (!this.Equipes[index_equipe].Joueurs[b].IsExpulse &&
                            !(this.Equipes[index_equipe].Joueurs[b].Blesse == 2))
                            menaces += 1;
                    }

                    b += 1;
                }


                // g counts the slots still needing a change in the current pass. The loop ends
                // after a pass that finds none, or after pass index 5. Slots with a queued
                // replacement are skipped, so a served slot stops counting and the loop ends once
                // every needing slot has one.
                while (g != 0 && nb_try < 6)
                {
                    int o = 0;
                    g = 0;
                    while (o < 5)
                    {
                        // An expelled or Blesse 2 player always needs a change. Any other injury
                        // counts only when menaces - e - f is positive. For example, menaces 3, e
                        // 1 and f 0 give 2, so a starter with Blesse 1 is also replaced; with
                        // menaces 1 and e 1 he stays.
                        if (((this.Equipes[index_equipe].Joueurs[o].IsExpulse ||
                              this.Equipes[index_equipe].Joueurs[o].Blesse == 2) ||
                             (this.Equipes[index_equipe].Joueurs[o].Blesse != 0 && menaces - e - f > 0)) &&
                            !EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu((byte)o, index_equipe)
                           )
                        {
                            g += 1;
                            var h = o + 1;
                            //verif blessure
                            int blesseok = 0;
                            // Passes 3 to 5 repeat the three search rules of passes 0 to 2 but
                            // accept only bench players whose Blesse is exactly 1, not 0.
                            if (nb_try >= 3)
                            {
                                blesseok = 1;
                            }
                            //poste
                            if (nb_try == 0 || nb_try == 3)
                            {
                                // Passes 0 and 3 take the best Moyenne among bench players with at
                                // least 80 in the aptitude of the exact position h.
                                int i = 5, k = -1;
                                double talent = 0;
                                while (i < this.Equipes[index_equipe].NbJoueur)
                                {
                                    if (!this.Equipes[index_equipe].Joueurs[i].IsExpulse &&
                                        this.Equipes[index_equipe].Joueurs[i].Blesse == blesseok)
                                    {
                                        if (h == 1 &&
                                            !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                  .Aptitude_meneur < 80))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                        else if (h == 2 &&
                                                 !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                       .Aptitude_arriere < 80))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                        else if (h == 3 &&
                                                 !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                       .Aptitude_ailier < 80))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                        else if (h == 4 &&
                                                 !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                       .Aptitude_interieur < 80))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                        else if (h == 5 &&
                                                 !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                       .Aptitude_pivot < 80))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                    }
                                    i++;
                                }
                                if (k > -1)
                                {
                                    // The result is not checked here; if the slot did get queued,
                                    // later passes stop counting it.
                                    ChangerDeuxJoueurs(index_equipe, o, k);
                                }
                            }
                            else if (nb_try == 1 || nb_try == 4)
                            {
                                int i = 5, k = -1;
                                double talent = 0;
                                while (i < this.Equipes[index_equipe].NbJoueur)
                                {
                                    if (!this.Equipes[index_equipe].Joueurs[i].IsExpulse &&
                                        this.Equipes[index_equipe].Joueurs[i].Blesse == blesseok)
                                    {
                                        // Passes 1 and 4 use position groups with a lower bar of
                                        // 60. For h up to 3 that means meneur, arriere or ailier;
                                        // for h 4 or 5, interieur or pivot.
                                        if (h <= 3 &&
                                            (!(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                   .Aptitude_meneur < 60 &&
                                               this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                   .Aptitude_arriere < 60) ||
                                             !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                   .Aptitude_ailier < 60)))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                        else if (h > 3 &&
                                                 (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                      .Aptitude_interieur >= 60 ||
                                                  !(this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Aptitudes
                                                        .Aptitude_pivot < 60)))
                                        {
                                            if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                            {
                                                k = i;
                                                talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            }
                                        }
                                    }
                                    i++;
                                }
                                if (k > -1)
                                {
                                    ChangerDeuxJoueurs(index_equipe, o, k);
                                }
                            }
                            else if (nb_try == 2 || nb_try == 5)
                            {
                                int i = 5, k = -1;
                                double talent = 0;
                                // Passes 2 and 5 ignore aptitude and take the highest Moyenne
                                // among the allowed bench players.
                                while (i < this.Equipes[index_equipe].NbJoueur)
                                {
                                    if (!this.Equipes[index_equipe].Joueurs[i].IsExpulse &&
                                        this.Equipes[index_equipe].Joueurs[i].Blesse == blesseok)
                                    {
                                        if (this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne > talent)
                                        {
                                            k = i;
                                            talent = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                        }
                                    }
                                    i++;
                                }
                                if (k > -1)
                                {
                                    ChangerDeuxJoueurs(index_equipe, o, k);
                                }
                            }
                        }
                        o++;
                    }
                    nb_try++;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChangementExpulseBlesseIA)));
            }
        }

        /// <summary>
        /// Runs the per-team AI for team 0 and team 1 when that team is computer-controlled or when
        /// IASOccupeDeTout is set. The single | means IsEquipeIA is evaluated even when the flag is
        /// already true.
        /// </summary>
        private void FaireLesTactiquesDeLIA(bool IASOccupeDeTout)
        {
            try
            {
                if (IsEquipeIA(0) | IASOccupeDeTout) FaireLesTactiquesDeLIAPourUneEquipeDonnee(0);
                if (IsEquipeIA(1) | IASOccupeDeTout) FaireLesTactiquesDeLIAPourUneEquipeDonnee(1);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLesTactiquesDeLIA)));
            }
        }

        /// <summary>
        /// Fait fonctionner l'IA pour une équipe
        /// </summary>
        /// <param name="index_equipe">Numero de l'équipe</param>
        private void FaireLesTactiquesDeLIAPourUneEquipeDonnee(Byte index_equipe)
        {
            try
            {
                // Reset first so the flag never carries over from the previous call.
                // FaireFauteDirectementIA leaves it untouched on some paths, such as trailing by 1
                // or 2 with QuartTempsTime between 15000 and 30000 when the draw fails, and on an
                // exception.
                this.Equipes[index_equipe].FaireUneFauteDirectement = false;

                //on voit si on doit faire des fautes ou pas
                FaireFauteDirectementIA(index_equipe);

                //on voit si on doit changer et l'agressivité de l'equipe
                var e = ChangerAgressiviteIA(index_equipe);

                //on voit si on doit changer la defense de l'equipe
                ChangerDefenseIA(index_equipe);

                //On voit si on doit calmer son joueur ou non
                ReactionCoachIA(index_equipe);

                //On change l'agressivité quand trop de fautes
                ChangerAgressiviteQuandTropFautes(index_equipe, e);

                //on fait les changements quand besoin
                PasserToutTerrainIA(index_equipe);

                //on voit si on doit changer le temps de possession de la balle
                DureePossessionIA(index_equipe);

                //on prend des temps mort si besoin
                TempsMortIA(index_equipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLesTactiquesDeLIAPourUneEquipeDonnee)));
            }
        }

        /// <summary>
        /// Lets the coach calm the angriest court player. This happens only when
        /// RechercherCountObjectifs gives at most one, and when the tick difference since
        /// LastEnCoursCalmingDownPlayer times INTERVAL_TICK exceeds 60 * 1000.
        /// </summary>
        private void ReactionCoachIA(Byte index_equipe)
        {
            try
            {
                var countOF = this.Equipes[index_equipe].Coach.RechercherCountObjectifs();
                if (countOF <= 1)
                {
                    // stopPlaceToCalmDown is still false when tested, so the gate below depends
                    // only on the timing test.
                    var stopPlaceToCalmDown = false;
                    var intEnCoursual = BallonDuMatch.GetEnCours();

                    if (!stopPlaceToCalmDown)
                    {
                        if ((intEnCoursual - this.Equipes[index_equipe].Coach.LastEnCoursCalmingDownPlayer) *
                            LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK > (60 * 1000))
                        {
                            JoueurMatchJoue jmatchrebel = null;

                            // Keeps the first court player with the highest Enervement; later ties
                            // do not replace him.
                            for (int i = 0; i < 5; i++)
                            {
                                if (null == jmatchrebel || jmatchrebel.Enervement < this.Equipes[index_equipe].Joueurs[i].Enervement)
                                    jmatchrebel = this.Equipes[index_equipe].Joueurs[i];
                            }

                            UnityEngine.Debug.LogWarning($"player most mad enervement : {jmatchrebel.Enervement}");

                            // Only an Enervement above 13 leads to CalmPlayerDownCoach for that
                            // player, called with false and a factor of 1.0.
                            if (jmatchrebel != null && jmatchrebel.Enervement > 13)
                            {
                                stopPlaceToCalmDown = true;
                                CalmPlayerDownCoach(index_equipe,
                                    jmatchrebel.ObjetJoueur.EtatCivil.IdJoueur, false, 1.0f);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ReactionCoachIA)));
            }
        }

        /// <summary>
        /// Decides whether the team should foul on purpose. This is only considered in a quarter at
        /// or past NombreDeQuartsTemps with QuartTempsTime of at most 50000. difference_score is
        /// the opponent's points minus the team's own, so positive means trailing. The trailing
        /// margin that triggers a foul shifts upward as QuartTempsTime grows. A final check cancels
        /// the foul when the bench is too thin to absorb foul trouble.
        /// </summary>
        private void FaireFauteDirectementIA(Byte index_equipe){
            try {
            int z = 0;
            // z is assigned inside the condition, and only when the quarter test passes, because
            // && short-circuits.
            if (this.Score.QuartTempsActuel >= this.Score.NombreDeQuartsTemps && (z=this.Score.QuartTempsTime) <= 50000) {

                int difference_score = this.Score.GetPoints(Match.GetEquipeAutre(index_equipe)) - this.Score.GetPoints(index_equipe);
                // At 15000 or less, trailing by 1 to 5 always fouls, and any other score clears
                // the flag.
                if (z <= 15000) {
                    if (difference_score > 0 && difference_score < 6) {
                        this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                    } else this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                } else if (z <= 30000) {
                    // Above 15000 and up to 30000: trailing by 3 to 7 fouls, and trailing by 1 or
                    // 2 fouls one time in three, when Next(0,3) returns 1. Leading or level clears
                    // the flag.
                    if (difference_score >= 3 && difference_score < 8) {
                        this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                    } else if (difference_score < 3 && difference_score > 0) {
                        if (this.Aleatoire.Next(0,3)==1) {
                            this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                        }
                    } else this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                } else if (z <= 50000) {
                    // Above 30000 and up to 50000: trailing by 4 to 8 fouls, trailing by exactly 3
                    // fouls one time in three, and anything else clears the flag.
                    if (difference_score >= 4 && difference_score < 9) {
                        this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                    } else if (difference_score < 4 && difference_score > 2) {
                        if (this.Aleatoire.Next(0, 3) == 1){
                            this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                        } else this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                    } else this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                }
                if (this.Equipes[index_equipe].FaireUneFauteDirectement) {
                    // nbjfautemax counts court players within two fouls of
                    // ReglesDuMatch.Faute_max, and nbjok counts bench players who are neither
                    // expelled nor injured.
                    int nbjok = 0, nbjfautemax = 0;
                    for (int i=0;i<this.Equipes[index_equipe].Joueurs.Count;i++) {
                        if (i <= 4) {
                            if (this.Equipes[index_equipe].Joueurs[i].Stats.Fautes >= (this.Score.ReglesDuMatch.Faute_max - 2)) {
                                nbjfautemax++;
                            }
                        } else {
                            if (!this.Equipes[index_equipe].Joueurs[i].IsExpulse && this.Equipes[index_equipe].Joueurs[i].Blesse == 0) {
                                nbjok++;
                            }
                        }
                    }
                    // The foul is cancelled when one or fewer bench players are available, or when
                    // some starters are near the limit and the bench does not outnumber them. For
                    // example, with Faute_max 6, two starters on 4 fouls and two healthy bench
                    // players give nbjok 2 ≤ nbjfautemax 2, so there is no foul.
                    if (nbjok <= 1 || (nbjfautemax > 0 && nbjok <= nbjfautemax)) {
                        this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                    }
                }
            } else this.Equipes[index_equipe].FaireUneFauteDirectement = false;
        } catch(Exception ex){
            Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireFauteDirectementIA)));

        }
    }

        /// <summary>
        /// IA change de defense ou non
        /// </summary>
        /// <param name="index_equipe"></param>
        private void ChangerDefenseIA(Byte index_equipe)
        {
            // Reacts to the opponent's last seven made shots. It runs only when the opponent has
            // more than seven entries in DerniersTirsReussis and more than 150000 of TempsEcoule
            // have passed since the last defense change. Shot types and scorer positions are
            // tallied. The first shot type seen in more than 3 of the 7, checked in the order 0,
            // 3, 2, 1, draws a possible defense change. After that, an old scheme may randomly
            // reset, and defenders facing a hot position get a new aggressiveness.
            try {
            Byte index_equipe_autre = LibMETIER.Matchs.Match.GetEquipeAutre(index_equipe);
            if (this.Equipes[index_equipe_autre].DerniersTirsReussis.Count > 7 && this.Score.TempsEcoule - this.Equipes[index_equipe].DernierChangementDefense > 150000) {

                // a walks down from the newest entry at Count - 1 to Count - 7, seven entries in
                // all.
                int a = this.Equipes[index_equipe_autre].DerniersTirsReussis.Count - 1;
                int b = this.Equipes[index_equipe_autre].DerniersTirsReussis.Count - 7;
                // TypeDeTir holds shot types 0 to 3, and JoueurRecu holds positions up to 5; index
                // 0 is not read by the position loop below.
                int[] TypeDeTir = new int[4];
                int[] JoueurRecu = new int[6];
                while (a >= b) {
                    LastAction tircpinteant = (LastAction)this.Equipes[index_equipe_autre].DerniersTirsReussis[a];
                    TypeDeTir[tircpinteant.TypeTir]++;
                    JoueurRecu[tircpinteant.JoueurPoste]++;

                    a--;
                }
                // Type 0 dominant: a draw of at most 1 from Next(0,5), two chances in five,
                // switches to defense 3.
                if (TypeDeTir[0] > 3) {
                    int aleatdefense = this.Aleatoire.Next(0, 5);
                    if (aleatdefense <= 1) {
                        this.Equipes[index_equipe].TypeDefense = 3;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                } else if (TypeDeTir[3] > 3) {
                    // Type 3 dominant: 4 chances in 13 switch to defense 2 and 1 in 13, a draw of
                    // 12, switches to 4; otherwise nothing changes.
                    int aleatdefense = this.Aleatoire.Next(0, 13);
                    if (aleatdefense <= 3) {
                        this.Equipes[index_equipe].TypeDefense = 2;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    } else if (aleatdefense >= 12) {
                        this.Equipes[index_equipe].TypeDefense = 4;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                } else if (TypeDeTir[2] > 3) {
                    // Type 2 dominant: 4 chances in 12 switch to defense 2 and 1 in 12, a draw of
                    // 11, switches to 4.
                    int aleatdefense = this.Aleatoire.Next(0, 12);
                    if (aleatdefense <= 3) {
                        this.Equipes[index_equipe].TypeDefense = 2;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    } else if (aleatdefense >= 11) {
                        this.Equipes[index_equipe].TypeDefense = 4;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                } else if (TypeDeTir[1] > 3) {
                    // Type 1 dominant: 2 chances in 5 switch to defense 4.
                    int aleatdefense = this.Aleatoire.Next(0, 5);
                    if (aleatdefense <= 1) {
                        this.Equipes[index_equipe].TypeDefense = 4;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                } else {
                    // No type reaches 4 of the 7, so the team always returns to defense 0 and the
                    // change time is stamped.
                    this.Equipes[index_equipe].TypeDefense = 0;
                    this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                }
                //bcp de temps passe oublie et rechange
                if (this.Score.TempsEcoule - this.Equipes[index_equipe].DernierChangementDefense > 330000) {
                    // Can only hold when nothing above stamped a change and more than 330000 have
                    // passed. One time in five, a scheme of 2 or above drops back to 0, or else a
                    // lower scheme moves to 2 with a 4 in 5 chance. The time is stamped in either
                    // case so this does not repeat at once.
                    if (this.Aleatoire.Next(0, 5) == 0) {
                        if (this.Equipes[index_equipe].TypeDefense >= 2) {
                            this.Equipes[index_equipe].TypeDefense = 0;
                        } else {
                            if (this.Aleatoire.Next(0, 5) <= 3) {
                                this.Equipes[index_equipe].TypeDefense = 2;
                            }
                        }
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                }

                // For each position 1 to 5 that scored more than 3 of the last 7 made shots, every
                // court player whose DefenseurPoste matches gets ChangerDAgressivite with a random
                // value from 7 to 12, since Next's upper bound is exclusive.
                int type_joueur_recu = 1;//1:meneur 2arriere 3ailier 4inte 5pivot
                while (type_joueur_recu <= 5) {
                    if (JoueurRecu[type_joueur_recu] > 3) {
                        int joueur_recu_passe = 0;
                        while (joueur_recu_passe <= 4) {
                            if (this.Equipes[index_equipe].Joueurs[joueur_recu_passe].DefenseurPoste == type_joueur_recu) {
                                this.Equipes[index_equipe].Joueurs[joueur_recu_passe].ChangerDAgressivite(this.Aleatoire.Next(7, 13), this.Score.TempsEcoule,false,false);
                            }
                            joueur_recu_passe++;
                        }
                    }
                    type_joueur_recu++;
                }
            }
            }catch(Exception ex){
                Monitoring.Exception(ex,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChangerDefenseIA)));

            }
        }

        #endregion

        #endregion
    }
}

/*
 * Builds and adjusts the per-tick timelines of a played match. It picks how fast a team brings the
 * ball up, applies the queued events for the current tick and ends the match by forfeit when a
 * side has fewer than five eligible players. It also queues defensive and offensive objectives,
 * places substitutes and coaches, and schedules referee whistles and announcements. Players, ball,
 * referees, coaches and score each keep a sequence of states counted by an "encours" tick number,
 * and whistles and announcements stamp or pad those sequences so they stay aligned. Most methods
 * catch their own exceptions and report them to Helper.Monitoring instead of letting them
 * propagate.
 */
using Helper = LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.Joue
{
    using LibMETIER.Equipes;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using LibCONSTANTES.Matchs;
    using LibMETIER.Matchs.Evenements;
    using LibTRANSVERSE.Classes;
    using LibMETIER.Systemes.ElementsSystemes;
    using LibMETIER.Systemes;
    using LibMETIER.Matchs.Reqs;
    using LibMETIER.Systemes.ElementsSystemes.Arbitres;
    using LibCONSTANTES.Systemes;
    using LibMETIER.Matchs.Joue.Arbitres;
    using LibMETIER.Systemes.ElementsSystemes.Coach;
    using LibMETIER.Matchs.ActionsPrecedentes;

    public partial class MatchJoue : Match
    {
        #region Méthodes privées de construction de l'état du match

        /// <summary>
        /// C'est pas forcement la méthode la plus appropriée ...
        /// </summary>
        private byte RechercherLaVitessePourLaMonteeDeBalle(byte rang_equipe, bool isMeneur)
        {
            // Picks a ball-advance speed value for the team at rang_equipe, with isMeneur
            // selecting the branch for the ball handler. Up to 10000 on Score.QuartTempsTime the
            // value is 4 and up to 15000 it is 3. Only past that do the score situation from
            // DoitOnMonterLaBalleRapidement and the random draws decide. The default case returns
            // 0.
            byte vitesse = 0;

            if (this.Score.QuartTempsTime <= 10000)
            {
                vitesse = 4;
            }
            else if (this.Score.QuartTempsTime <= 15000)
            {
                vitesse = 3;
            }
            else
            {
                // The switch reads 1 when this team trails late in the last period, 2 when it
                // leads, and 0 otherwise; the thresholds are in DoitOnMonterLaBalleRapidement.
                switch (DoitOnMonterLaBalleRapidement(rang_equipe))
                {
                    case 1:
                        // Ils sont menés equipes ils vont monter la balle moins rapidement
                        if (isMeneur)
                        {
                            vitesse = 2;
                        }
                        else
                        {
                            vitesse = 3;
                        }
                        break;

                    case 2:
                        // Il sont en tête, on bouge sec la balle
                        if (isMeneur)
                        {
                            // Ball handler of a leading team: 0 when Next(0, 3) gives 0 or 1, and
                            // 1 when it gives 2. If Next excludes its upper bound as System.Random
                            // does, that is 0 in two draws out of three.
                            if (Aleatoire.Next(0, 3) <= 1)
                                vitesse = 0;
                            else
                                vitesse = 1;
                        }
                        else
                        {
                            vitesse = 2;
                        }
                        break;

                    case 0:
                        if (isMeneur)
                        {
                            // Neutral score, ball handler: start at 1. A draw below 3 from Next(0,
                            // 5) lowers it to 0. Otherwise a second, independent draw equal to 3
                            // raises it to 2, else it stays 1.
                            vitesse = 1;

                            if (Aleatoire.Next(0, 5) < 3)
                            {
                                vitesse = 0;
                            }
                            else if (Aleatoire.Next(0, 5) == 3)
                            {
                                vitesse = 2;
                            }

                            // Unless this draw lands on 1, the team's DureePossession overrides
                            // the value just picked. A DureePossession of 0 gives 2, 1 gives 1 (or
                            // 0 when a further draw is 0), and 2 gives 0 (or 1 when a further draw
                            // is 0). Any other DureePossession keeps the earlier random value.
                            if (Aleatoire.Next(0, 3) != 1)
                            {
                                switch (this.Equipes[rang_equipe].DureePossession)
                                {
                                    case 0:
                                        vitesse = 2;
                                        break;

                                    case 1:
                                        vitesse = 1;
                                        if (Aleatoire.Next(0, 4) == 0)
                                        {
                                            vitesse = 0;
                                        }
                                        break;

                                    case 2:
                                        vitesse = 0;
                                        if (Aleatoire.Next(0, 4) == 0)
                                        {
                                            vitesse = 1;
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Non-handlers of a neutral-score team get 2 or 3 from Next(2, 4),
                            // assuming the same exclusive upper bound.
                            vitesse = (byte)Aleatoire.Next(2, 4);
                        }
                        break;
                    
                    default:
                        break;
                }
            }

            return vitesse;
        }

        private byte DoitOnMonterLaBalleRapidement(byte rang_equipe)
        {
            // Returns 1 when the team at rang_equipe is behind, 2 when it is ahead, and 0
            // otherwise, but only once Score.QuartTempsActuel reaches Score.NombreDeQuartsTemps;
            // earlier periods always give 0. Under 120000 on QuartTempsTime a 4-point margin
            // either way decides. Under 300000 a 10-point deficit gives 1, and a 6-point lead
            // gives 2 on a coin-flip draw. Under 600000 only a 10-point lead counts, giving 2, and
            // from 600000 on the result is 0.
            byte retour = 0;

            try
            {
                if (this.Score.QuartTempsActuel >= this.Score.NombreDeQuartsTemps)
                {
                    int points_equipe_meneuse, points_equipe_perdante;
                    // points_equipe_meneuse always holds this team's points and
                    // points_equipe_perdante the opponent's, whichever side is ahead, so their
                    // difference is positive when this team leads. Example: 88 against 92 gives
                    // -4, so at QuartTempsTime 90000 the result is 1.
                    points_equipe_meneuse = Score.GetPoints(rang_equipe);

                    byte rang_adversaire = 0;
                    // The opponent is the other index of a two-team match: rank 0 maps to 1, and
                    // any other rank maps to 0.
                    if(rang_equipe == 0) { rang_adversaire = 1; }

                    points_equipe_perdante = Score.GetPoints(rang_adversaire);

                    if(this.Score.QuartTempsTime < 120000)
                    {
                        if((points_equipe_meneuse - points_equipe_perdante) <= -4)
                        {
                            retour = 1;
                        }
                        else if((points_equipe_meneuse - points_equipe_perdante) >= 4)
                        {
                            retour = 2;
                        }
                    }
                    else if(this.Score.QuartTempsTime < 300000)
                    {
                        if ((points_equipe_meneuse - points_equipe_perdante) <= -10)
                        {
                            retour = 1;
                        }
                        else if((points_equipe_meneuse - points_equipe_perdante) >= 6 && Aleatoire.Next(0,2) == 1)
                        {
                            retour = 2;
                        }
                    }
                    else if (this.Score.QuartTempsTime < 600000)
                    {
                        if ((points_equipe_meneuse - points_equipe_perdante) >= 10)
                        {
                            retour = 2;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After a failure the value reached so far is still returned, which is 0 unless it
                // was already set.
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DoitOnMonterLaBalleRapidement"));
            }

            return retour;
        }
        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Moteur qui applique tous les évenements qui sont dans la liste des evenements pour le tick actuel
        /// </summary>
        /// <param name="tick_actuel"></param>
        public void GererLesEvenements(int tick_actuel)
        {
            // Consumes, in list order, every event at the head of ListeDesEvenements whose
            // TickSurLequelJeMApplique equals tick_actuel, applying each to this match and then
            // removing it. The loop stops at the first head event for another tick, so events
            // further down are reached only if the list is kept sorted by tick. Because removal
            // follows application, an event that throws stays at the head, and the rest of this
            // tick's events remain in the list.
            try
            {
                // Gerer les évenements
                while (this.ListeDesEvenements.Count > 0 && this.ListeDesEvenements[0].TickSurLequelJeMApplique == tick_actuel)
                {
                    this.ListeDesEvenements[0].AppliquerLEvenement(this);
                    this.ListeDesEvenements.RemoveAt(0);
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererLesEvenements"));
            }
        }

        # region On termine le match par forfait

        /// <summary>
        /// Permet de savoir si l'une ou l'autre d'un équipe n'est plus en état de jouer. Auquel cas le match s'arrête
        /// </summary>
        private void DoitOnTerminerLeMatchParForfait()
        {
            // Home (index 0) is checked first. Once it forfeits, the state test in
            // VerifierSiUneEquipeNePeutPlusJouer makes the away check do nothing, so at most one
            // forfeit is recorded per call.
            VerifierSiUneEquipeNePeutPlusJouer(0);
            VerifierSiUneEquipeNePeutPlusJouer(1);
        }

        /// <summary>
        /// Vérifie que l'une des deux équipes peut toujours jouur
        /// </summary>
        private void VerifierSiUneEquipeNePeutPlusJouer(int equipe_qui_perdrait_le_match)
        {
            try
            {
                // Nothing is recounted once the match is in state 5 or already ended by either
                // forfeit, so a decided result is not overwritten.
                if (this.EtatDuMatch != 5 &&
                    this.EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY &&
                    this.EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME)
                {
                    int joueurs_pouvant_encore_jouer = 0;

                    // Every roster slot up to NbJoueur is counted, bench included. A player counts
                    // as available when present, below Score.FauteMax fouls and with Blesse under
                    // 2. Example: a 10-man roster with 4 players fouled out and 2 at Blesse 2
                    // leaves 4, which triggers the forfeit.
                    for (int i = 0; i < this.Equipes[equipe_qui_perdrait_le_match].NbJoueur; i++)
                    {
                        if (this.Equipes[equipe_qui_perdrait_le_match].Joueurs[i] != null &&
                            this.Equipes[equipe_qui_perdrait_le_match].Joueurs[i].Stats.Fautes < this.Score.FauteMax &&
                            this.Equipes[equipe_qui_perdrait_le_match].Joueurs[i].Blesse < 2)
                        {
                            joueurs_pouvant_encore_jouer++;
                        }
                    }

                    if (joueurs_pouvant_encore_jouer < 5)
                    {
                        // Team index 0 loses by the HOME forfeit state, and index 1 by the AWAY
                        // one.
                        if (equipe_qui_perdrait_le_match == 0)
                            this.EtatDuMatch = CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME;
                        else
                            this.EtatDuMatch = CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY;
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierSiUneEquipeNePeutPlusJouer"));
            }
        }

        #endregion
        #region Arbitres

        /// <summary>
        /// Utilisé par les défenseurs
        /// </summary>
        public void MettreEnPlaceLesDefenseurs(Systeme _systemeAMettreEnPlace = null)
        {
            try
            {
                // Queues one defensive objective on each of the defending team's first five
                // players, chosen from the team's TypeDefense. Values 0 and 1 create
                // IndivDemiTerrain and IndivToutTerrain, which get the player's DefenseurPoste as
                // the player to guard. Values 2, 3, 4 and 5 create Zone23, Zone32, Zone131 and
                // ZonePress, which get DefenseurPoste as the post to hold.
                int rang_equipe_quoi_defend = this.GetRangEquipeQuiDefend();

                for (int i = 0; i < 5; i++)
                {
                    FondamentalDefensif def = null;

                    switch (this.Equipes[rang_equipe_quoi_defend].TypeDefense)
                    {
                        case 0:
                            def = new LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle.IndivDemiTerrain() { JoueurSurLequelJeDefend = this.Equipes[rang_equipe_quoi_defend].Joueurs[i].DefenseurPoste };
                            break;

                        case 1:
                            def = new LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle.IndivToutTerrain() { JoueurSurLequelJeDefend = this.Equipes[rang_equipe_quoi_defend].Joueurs[i].DefenseurPoste };
                            break;

                        case 4:
                            def = new LibMETIER.Systemes.ElementsSystemes.Defense.Zone.Zone131() { PosteDeDefense = this.Equipes[rang_equipe_quoi_defend].Joueurs[i].DefenseurPoste };
                            break;

                        case 3:
                            def = new LibMETIER.Systemes.ElementsSystemes.Defense.Zone.Zone32() { PosteDeDefense = this.Equipes[rang_equipe_quoi_defend].Joueurs[i].DefenseurPoste };
                            break;

                        case 2:
                            def = new LibMETIER.Systemes.ElementsSystemes.Defense.Zone.Zone23() { PosteDeDefense = this.Equipes[rang_equipe_quoi_defend].Joueurs[i].DefenseurPoste };
                            break;

                        case 5:
                            def = new LibMETIER.Systemes.ElementsSystemes.Defense.Zone.ZonePress() { PosteDeDefense = this.Equipes[rang_equipe_quoi_defend].Joueurs[i].DefenseurPoste };
                            break;

                        default:
                            break;
                    }

                    // Each objective is queued with EstAtteint false, so the player starts it as
                    // unreached.
                    ObjectifARealiser o = new ObjectifARealiser() { ElementDESystemeAAccomplir = def, EstAtteint = false };
                    this.Equipes[rang_equipe_quoi_defend].Joueurs[i].AjouterObjectifARealiser(o);
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLesDefenseurs"));
            }
        }

        /// <summary>
        /// Utilisé par les attaquants
        /// </summary>
        private void MettreEnPlaceLesAttaquants(Systeme _systemeAMettreEnPlace)
        {
            try
            {
                // Hands the system's per-player objective lists to the attacking team. Index 0 of
                // ObjectifsJoueurs is skipped and list j goes to player j - 1, so list 1 feeds the
                // first player and list 5 the fifth.
                int rang_equipe_quoi_attaque = this.GetRangEquipeQuiALaBalle();

                List<ObjectifARealiser>[] objectifs = _systemeAMettreEnPlace.ListeSequencesSysteme.ObjectifsJoueurs;

                for (int j = 1; j < objectifs.Length; j++)
                {
                    for (int k = 0; k < objectifs[j].Count; k++)
                    {
                        ObjectifARealiser o = objectifs[j][k];
                        // Each objective is passed through InverserLesCoordonnees before being
                        // queued, so movement targets follow the side given by Score.IsDroite.
                        this.Equipes[rang_equipe_quoi_attaque].Joueurs[j - 1].AjouterObjectifARealiser(this.InverserLesCoordonnees(o));
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLesAttaquants"));
            }
        }

        private ObjectifARealiser InverserLesCoordonnees(ObjectifARealiser _objectifDeBase)
        {
            // Returns the object from GetCopyObjectif. It is changed only when Score.IsDroite is
            // set and its element is a DeplacementOffensifAvecBallon or
            // DeplacementOffensifSansBallon. In that case PositionAAtteindre is replaced by
            // InverserCoordonnees applied to a new Position built from it, with false as the
            // second argument. Other element types, or IsDroite false, leave it as returned, and
            // after an exception it is returned in whatever state it reached.
            ObjectifARealiser objectif = ObjectifARealiser.GetCopyObjectif(_objectifDeBase);

            try
            {
                if(this.Score.IsDroite)
                {

                    if (objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifAvecBallon)
                    {
                        (objectif.ElementDESystemeAAccomplir as LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifAvecBallon).PositionAAtteindre = MatchJoue.InverserCoordonnees(new Position((objectif.ElementDESystemeAAccomplir as LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifAvecBallon).PositionAAtteindre), false);
                    }
                    else if (objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifSansBallon)
                    {
                        (objectif.ElementDESystemeAAccomplir as LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifSansBallon).PositionAAtteindre = MatchJoue.InverserCoordonnees(new Position((objectif.ElementDESystemeAAccomplir as LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifSansBallon).PositionAAtteindre), false);
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InverserLesCoordonnees"));
            }

            return objectif;
        }

        public void AjouterUnePositionAuxRemplacants()
        {
            try
            {
                // Places every bench player of both teams (roster ranks 5 up to NbJoueur) at the
                // seat Positions_CONSTANTES gives for its rank, mirrored on X for team 1, with an
                // AttendreRemplacant action. The look-at point is 100 further along Y, so a seat
                // at (X, Y) faces (X, Y + 100).
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 5; j < this.Equipes[i].NbJoueur; j++)
                    {
                        // On cherche la bonne place pour le joueur
                        LibTRANSVERSE.Classes.Position position_lieu = LibCONSTANTES.Matchs.Positions_CONSTANTES.GetPositionRemplacantFromRang(j);

                        if (i == 1)
                        {
                            position_lieu = Match.InverserCoordonneesX(position_lieu, false);
                        }

                        LibTRANSVERSE.Classes.Position position_regard = new LibTRANSVERSE.Classes.Position(position_lieu.X, position_lieu.Y + 100);

                        this.Equipes[i].Joueurs[j].AjouterPosition(position_lieu, position_regard, new LibMETIER.Systemes.ElementsSystemes.Remplacant.AttendreRemplacant());
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnePositionAuxRemplacants"));
            }
        }

        /// <summary>
        /// On lui fait une premiere position pour plus tard ... 
        /// </summary>
        public void AjouterUnePositionAuxCoachs()
        {
            try
            {
                // Gives each coach an initial seated state at
                // Positions_CONSTANTES.PositionHeadCoach, mirrored on X for team 1 and looking 100
                // along Y. IsCoachSittingNow and SittingPosition are set here, and
                // EgaliserLesEncoursArbitres reads IsCoachSittingNow to pick a coach's waiting
                // action.
                for (int i = 0; i < 2; i++)
                {
                    Position position_lieu = LibCONSTANTES.Matchs.Positions_CONSTANTES.PositionHeadCoach;

                    if (i == 1)
                    {
                        position_lieu = Match.InverserCoordonneesX(position_lieu, false);
                    }

                    LibTRANSVERSE.Classes.Position position_regard = new LibTRANSVERSE.Classes.Position(position_lieu.X, position_lieu.Y + 100);

                    this.Equipes[i].Coach.IsCoachSittingNow = true;
                    this.Equipes[i].Coach.SittingPosition = position_lieu;
                    this.Equipes[i].Coach.AjouterPosition(position_lieu, position_regard, new AttendreSansBallonCoachAssis());
                    // The first objective is a non-strict seated wait with nothing spent yet,
                    // lasting a random Next(60000, 120000).
                    this.Equipes[i].Coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis() { AttenteEffectueeEnMs = 0, DureeAttenteEnMs = Aleatoire.Next(60000, 120000), IsAttenteStricte = false }, EstAtteint = false });
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnePositionAuxCoachs"));
            }
        }

        /// <summary>
        /// Supprime tout les objectifs sauf les objectifs concernant le joueur concerné
        /// </summary>
        public void SupprimerTousLesObjectifsSuivants(ReqFaitTonBoulotJoueur req, bool supprimer_premier_objectif_concerne, bool supprimer_premier_objectif_autres)
        {
            try
            {
                // Works on the five on-court players of the team given by
                // req.RangEquipeDuJoueurConcerne, reached through req.Parent rather than this
                // match. The player whose IdJoueur matches req.JoueurConcerne gets
                // supprimer_premier_objectif_concerne, and every other player gets
                // supprimer_premier_objectif_autres. This lets the caller keep or drop the current
                // objective separately for the concerned player and for the teammates.
                for (int i = 0; i < 5; i++)
                {
                    if (req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur == req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur)
                    {
                        // On supprime les objectifs suivants de celui qui est concerné
                        req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].SupprimerLesObjectifsSuivants(supprimer_premier_objectif_concerne);
                    }
                    else
                        req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].SupprimerLesObjectifsSuivants(supprimer_premier_objectif_autres);
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesObjectifsSuivants"));
            }
        }

        public void SupprimerTousLesObjectifsSuivants(bool supprimer_premier_objectif)
        {
            try
            {
                // Same clearing for the five on-court players of the team that has the ball, all
                // with one flag; GetRangEquipeQuiALaBalle is evaluated again on each iteration.
                for (int i = 0; i < 5; i++)
                {
                    this.Equipes[this.GetRangEquipeQuiALaBalle()].Joueurs[i].SupprimerLesObjectifsSuivants(supprimer_premier_objectif);
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesObjectifsSuivants"));
            }
        }

        public void AjouterUnBruitage(int encours, Bruitage.TypeDeBruitage type, object tag = null)
        {
            try
            {
                // The sound is stored with the tick it plays at and an optional tag; whistles pass
                // the referee's number as the tag.
                this.ListeDesBruitages.Add(new Bruitage() { TypeDeBruitageAFaire = type, EnCoursDuBruitage = encours, Tag = tag });
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnBruitage"));
            }
        }

        public ArbitreMatch RechercherLArbitreQuiVaSiffler(ActionTerminee action_qui_entraine_le_sifflet)
        {
            // Picks the referee closest to where the whistled action happened. The spot defaults
            // to the ball's last position. FauteOffensive, Faute and Marcher replace it with the
            // last position of the player at fault, and Blessure with that of the injured player.
            // Player numbers in these actions are 1-based, hence the - 1.
            ArbitreMatch a = this.Arbitres[0];

            try
            {
                double distance = 10000;
                Position lieuDeLaFaute = this.BallonDuMatch.GetLastPosition();

                if (action_qui_entraine_le_sifflet is FauteOffensive)
                {
                    FauteOffensive fo = (FauteOffensive)action_qui_entraine_le_sifflet;
                    lieuDeLaFaute = this.Equipes[fo.RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[fo.JoueurQuiFaitLaFaute - 1].GetLastPosition();
                }
                else if (action_qui_entraine_le_sifflet is Blessure)
                {
                    Blessure fo = (Blessure)action_qui_entraine_le_sifflet;
                    lieuDeLaFaute = this.Equipes[fo.RangEquipeDuJoueurQuiSeBlesse].Joueurs[fo.JoueurQuiSeBlesse - 1].GetLastPosition();
                }
                else if (action_qui_entraine_le_sifflet is Faute)
                {
                    Faute fo = (Faute)action_qui_entraine_le_sifflet;
                    lieuDeLaFaute = this.Equipes[fo.RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[fo.JoueurQuiFaitLaFaute - 1].GetLastPosition();
                }
                else if (action_qui_entraine_le_sifflet is Marcher)
                {
                    Marcher m = (Marcher)action_qui_entraine_le_sifflet;
                    lieuDeLaFaute = this.Equipes[m.RangEquipeDuJoueurQuiPerdLaBalle].Joueurs[m.JoueurQuiPerdLaBalle - 1].GetLastPosition();
                }

                // Linear search for the smallest distance. The starting bound of 10000 means only
                // referees closer than that can replace the default Arbitres[0], and on equal
                // distances the earlier referee is kept. Example: distances 12, 7 and 7 select the
                // second referee.
                for (int i = 0; i < this.Arbitres.Count; i++)
                {
                    double new_distance = Position.RetourneDistanceEntreDeuxPositions(this.Arbitres[i].GetLastPosition(), lieuDeLaFaute);

                    if (new_distance < distance)
                    {
                        distance = new_distance;
                        a = this.Arbitres[i];
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLArbitreQuiVaSiffler"));
            }

            return a;
        }

        public ArbitreMatch RechercherLArbitreLePlusProcheDeLaBalle()
        {
            // Same nearest-referee search as RechercherLArbitreQuiVaSiffler, always measured from
            // the ball's last position.
            ArbitreMatch a = this.Arbitres[0];

            try
            {
                double distance = 10000;
                Position lieuDeLaFaute = this.BallonDuMatch.GetLastPosition();

                for (int i = 0; i < this.Arbitres.Count; i++)
                {
                    double new_distance = Position.RetourneDistanceEntreDeuxPositions(this.Arbitres[i].GetLastPosition(), lieuDeLaFaute);

                    if (new_distance < distance)
                    {
                        distance = new_distance;
                        a = this.Arbitres[i];
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLArbitreLePlusProcheDeLaBalle"));
            }

            return a;
        }

        public void AjouterUnCoupDeSifflet(ArbitreMatch arbitre, int encours_sifflet, int encours_minimum, Position positionARegarder)
        {
            // Whistle during which the referee looks at positionARegarder; a new Position is built
            // from the argument before it is passed on.
            SifflerArbitre sifflet = new SifflerArbitre(new Position(positionARegarder));

            AjouterUnCoupDeSifflet(arbitre, encours_sifflet, encours_minimum, sifflet);
        }

        public void AjouterUnCoupDeSiffletFaute(ArbitreMatch arbitre, int encours_sifflet, int encours_minimum, JoueurMatchJoue joueurConcerne)
        {
            // Foul-whistle variant: the action is built around the player concerned instead of a
            // point to look at.
            SifflerFauteArbitre sifflet = new SifflerFauteArbitre(joueurConcerne);

            AjouterUnCoupDeSifflet(arbitre, encours_sifflet, encours_minimum, sifflet);
        }

        private void AjouterUnCoupDeSifflet(ArbitreMatch arbitreMatch, int encours_sifflet, int encours_minimum, FondamentalArbitre siffler)
        {
            try
            {
                // Writes the whistle action onto the referee's own state timeline. The range
                // starts ticks_d_attente ticks before encours_sifflet but never before
                // encours_minimum, and it lasts as long as siffler.DureeElementEnTicks reports
                // from the referee's last position. Example: if INTERVAL_TICK were 50,
                // ticks_d_attente would be 6. Then with encours_sifflet 100 and encours_minimum
                // 98, a start at 94 is too early, so encours_sifflet becomes 104 and the range
                // starts at 98.
                int encours_max = this.BallonDuMatch.GetEnCours();
                // Convert.ToInt32 rounds the quotient to the nearest integer, with halves going to
                // the even one.
                int ticks_d_attente = Convert.ToInt32(300d / Systemes_CONSTANTES.INTERVAL_TICK);

                if (encours_sifflet - ticks_d_attente < encours_minimum)
                {
                    encours_sifflet = encours_minimum + ticks_d_attente;
                }

                int fin_du_sifflet = encours_sifflet - ticks_d_attente + siffler.DureeElementEnTicks(arbitreMatch.GetLastPosition());

                // When the whistle would end after the ball's furthest tick,
                // RemettreToutLeMondeALaMemePosition is called with the shortfall, fin_du_sifflet
                // minus the ball's encours. This happens before the referee states up to
                // fin_du_sifflet are written.
                if (fin_du_sifflet > encours_max)
                {
                    Position_Utils.RemettreToutLeMondeALaMemePosition((fin_du_sifflet - encours_max), true, this, true, true);
                }

                // Both ends are inclusive, so the range covers fin_du_sifflet - start + 1 states,
                // and each gets the same siffler instance.
                for (int i = (encours_sifflet - ticks_d_attente); i <= fin_du_sifflet; i++)
                {
                    arbitreMatch.GetEtatFromTicks(i).ActionAssociee = siffler;
                }

                // The sound is keyed to encours_sifflet after any shift above. It is always of
                // type SIFFLET_FAUTE, also for the plain whistle overload.
                AjouterUnBruitage(encours_sifflet, Bruitage.TypeDeBruitage.SIFFLET_FAUTE, arbitreMatch.NumeroArbitre);
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnCoupDeSifflet"));
            }
        }

        public void AjouterAnnonceArbitre(ArbitreMatch arbitreQuiAnnonce, AnnonceArbitre annonceArbitre)
        {
            try
            {
                // The referee reset runs even in a simulated game, where nothing else is queued.
                RemettreAZeroLesObjectifsDesArbitres();

                if (!this.IsGameSimulated)
                {
                    bool seDeplacer = false;

                    // Si on annonce le score, on se déplace pour aller le donner
                    if (annonceArbitre.IsAnnonceScoreTable && !this.IsGameSimulated)
                    {
                        // For a score-table announcement the referee walks to the table before
                        // speaking. X is the table's, and Y is the smaller of the referee's own Y
                        // and the table's Y + 8. Example: with the table at Y 0, a referee at Y 5
                        // keeps Y 5, and one at Y 20 stops at Y 8.
                        Position lieu_arbitre = arbitreQuiAnnonce.GetLastPosition();

                        Position lieu_arbitre_a_atteindre = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);

                        if (lieu_arbitre.Y < (lieu_arbitre_a_atteindre.Y + 8))
                            lieu_arbitre_a_atteindre.Y = lieu_arbitre.Y;
                        else
                            lieu_arbitre_a_atteindre.Y += 8;

                        // Moves built here have CanBeDeleted false, which is the condition
                        // EffectuerLesAnnoncesDesArbitres uses when it plays out pending referee
                        // objectives.
                        DeplacementSansBallonArbitre deplacement = new DeplacementSansBallonArbitre(true) { CanBeDeleted = false, PositionAAtteindre = lieu_arbitre_a_atteindre, VitesseDeDeplacement = 3 };
                        arbitreQuiAnnonce.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = deplacement });

                        seDeplacer = true;
                    }

                    // L'annonce
                    arbitreQuiAnnonce.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = annonceArbitre });

                    // After a table announcement, a third objective sends the referee to the spot
                    // PositionALaquelleDoitEtreLArbitre computes. The tolerance of 3 is passed by
                    // reference, so the call may change it. The queue order is therefore move,
                    // announce, move back.
                    if (seDeplacer)
                    {
                        byte distance_plus_ou_moins = 3;

                        Position lieu_arbitre_a_atteindre = this.PositionALaquelleDoitEtreLArbitre(arbitreQuiAnnonce, ref distance_plus_ou_moins);
                        DeplacementSansBallonArbitre deplacement = new DeplacementSansBallonArbitre(true) { CanBeDeleted = false, PositionAAtteindre = lieu_arbitre_a_atteindre, VitesseDeDeplacement = 3 };
                        arbitreQuiAnnonce.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = deplacement });
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterAnnonceArbitre"));
            }
        }

        public void EffectuerLesAnnoncesDesArbitres(bool egaliser_en_cours = false)
        {
            try
            {
                // Nothing happens while an ActionPrecedente is set. Otherwise each referee's
                // objectives are run to completion one after another, as long as the current one
                // is a FondamentalArbitre with CanBeDeleted false. The first deletable or
                // non-referee objective, or an empty queue, ends that referee's loop.
                if (ActionPrecedente == null)
                {
                    for (int a = 0; a < this.Arbitres.Count; a++)
                    {
                        ObjectifARealiser o = this.Arbitres[a].GetObjectifARealiserEnCours();
                        while (o != null && o.ElementDESystemeAAccomplir is FondamentalArbitre && !((FondamentalArbitre)o.ElementDESystemeAAccomplir).CanBeDeleted)
                        {
                            // Each objective gets a fresh request carrying the players now on
                            // court and the referee. FaisTonBoulot is called until it reports
                            // IsAtteint, and only then is the objective ended and the next one
                            // fetched.
                            ReqFaitTonBoulotArbitre req = new ReqFaitTonBoulotArbitre() { Parent = this };
                            req.JoueursSurLeTerrain = GetJoueursSurLeTerrain();
                            req.ArbitreConcerne = this.Arbitres[a];
                            bool fini = false;

                            while (!fini)
                                fini = o.ElementDESystemeAAccomplir.FaisTonBoulot(req).IsAtteint;

                            req.ArbitreConcerne.TerminerLObjectifEnCours();

                            o = this.Arbitres[a].GetObjectifARealiserEnCours();
                        }
                    }

                    // With egaliser_en_cours, the referee furthest ahead sets the target tick, and
                    // its last position becomes the point everyone else faces while waiting; ties
                    // keep the first referee found. VerifierEncours runs after the padding.
                    if (egaliser_en_cours)
                    {
                        int encours_max = 0;
                        Position positionArbitre = null;

                        // C'est une action d'annonce etc ... on egalise le nombre de tic sur les team
                        for (int k = 0; k < this.Arbitres.Count; k++)
                        {
                            int encours = this.Arbitres[k].GetEnCours();

                            if (encours > encours_max)
                            {
                                encours_max = encours;
                                positionArbitre = this.Arbitres[k].GetLastPosition();
                            }
                        }

                        EgaliserLesEncoursArbitres(encours_max, positionArbitre);

                        this.VerifierEncours();
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EffectuerLesAnnoncesDesArbitres"));
            }
        }

        /// <summary>
        /// Pads every timeline that is behind up to encours_max, so that players, ball, referees,
        /// coaches and score end at the same tick. Each loop appends states until that entity's
        /// GetEnCours reaches encours_max, and entities already at or past it are left alone.
        /// </summary>
        private void EgaliserLesEncoursArbitres(int encours_max, Position positionArbitre)
        {
            try
            {
                // Ici ... on attend tout le monde ...
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < this.Equipes[i].NbJoueur; j++)
                    {
                        bool isFirst = true;

                        while (this.Equipes[i].Joueurs[j].GetEnCours() < encours_max)
                        {
                            // Bench players (index 5 and up) only get RemettreALaMemePosition.
                            // On-court players first get one AttendreSansBallonAnnonceArbitre
                            // state facing positionArbitre, then RemettreALaMemePosition for the
                            // remaining ticks; isFirst resets for each player.
                            if (j > 4) // On s'occupe des remplacants
                            {
                                Position_Utils.RemettreALaMemePosition(this.Equipes[i].Joueurs[j]);
                            }
                            else
                            {
                                if (isFirst)
                                {
                                    this.Equipes[i].Joueurs[j].AjouterPosition(this.Equipes[i].Joueurs[j].GetLastPosition(), positionArbitre, new LibMETIER.Systemes.ElementsSystemes.Shared.AttendreSansBallonAnnonceArbitre(positionArbitre));
                                    isFirst = false;
                                }
                                else
                                {
                                    Position_Utils.RemettreALaMemePosition(this.Equipes[i].Joueurs[j]);
                                }
                            }
                        }
                    }
                }

                // Ici le ballon
                while (this.BallonDuMatch.GetEnCours() < encours_max)
                {
                    // The ball repeats its last state until it reaches the target tick.
                    this.BallonDuMatch.AjouterPosition(this.BallonDuMatch.GetLastEtat());
                }

                // Les arbitres
                for (int k = 0; k < this.Arbitres.Count; k++)
                {
                    IElementAction actionEnCours = this.Arbitres[k].GetLastEtat().ActionAssociee;

                    // On attend ( dans un cas sans dribble)
                    if (this.Arbitres[k].GetEnCours() < encours_max)
                    {
                        EtatHumain e = this.Arbitres[k].GetLastEtat();
                        IElementAction actionAattendre = actionEnCours;
                        Position positionDuSifflet = positionArbitre;

                        if (actionEnCours.DoitPossederLaBalle)
                            actionAattendre = new AttendreAvecBallonArbitre(positionArbitre) { IsAttenteStricte = true };
                        else
                            actionAattendre = new AttendreSansBallonArbitre() { IsAttenteStricte = true };

                        while (this.Arbitres[k].GetEnCours() < encours_max)
                        {
                            this.Arbitres[k].AjouterPosition(e.PositionOuJeSuis, positionDuSifflet, actionAattendre);
                        }
                    }
                }

                // Les coachs
                for (int k = 0; k < this.Equipes.Length; k++)
                {
                    IElementAction actionEnCours = this.Equipes[k].Coach.GetLastEtat().ActionAssociee;

                    // On attend d'etre a la meme position
                    if (this.Equipes[k].Coach.GetEnCours() < encours_max)
                    {
                        EtatHumain e = this.Equipes[k].Coach.GetLastEtat();
                        IElementAction actionAattendre = actionEnCours;
                        Position positionDuSifflet = positionArbitre;

                        // Dans un cas sans dribble, logique
                        if (actionEnCours is AttendreSansBallonCoachAssis || actionEnCours is AttendreSansBallonCoachDebout)
                            actionAattendre = actionEnCours;
                        else if (this.Equipes[k].Coach.IsCoachSittingNow)
                            actionAattendre = new AttendreSansBallonCoachAssis() { IsAttenteStricte = false, DureeAttenteEnMs = this.Aleatoire.Next(60000, 90000) };
                        else
                            actionAattendre = new AttendreSansBallonCoachDebout() { IsAttenteStricte = false, DureeAttenteEnMs = this.Aleatoire.Next(60000, 90000) };

                        while (this.Equipes[k].Coach.GetEnCours() < encours_max)
                        {
                            this.Equipes[k].Coach.AjouterPosition(e.PositionOuJeSuis, positionDuSifflet, actionAattendre);
                        }
                    }
                }

                // Le score
                while (this.Score.GetEnCoursEtats() < encours_max)
                {
                    this.Score.AjouterEtatScoreActuel();
                }
            }
            catch (Exception e)
            {
                Helper.Monitoring.Exception(e, "MatchJoue > " + MethodInfoHelper.GetCurrentMethod("EgaliserLesEncoursArbitres"));
            }
        }
        #endregion
        #endregion
    }
}

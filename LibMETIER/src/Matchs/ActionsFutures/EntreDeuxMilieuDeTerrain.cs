/*
 * Sets up the opening jump ball at midcourt and the play that follows it. MettreEnPlaceLAction
 * first places every player, the ball, the referees, the substitutes and the coaches through
 * InitialiserPositionsJoueurs. It then compares a height-plus-jump score for the fifth player of
 * each team to decide which team starts with possession, and stores that choice on Parent.Score.
 * InitialiserLaRemiseEnJeu then clears objectives, gives the possessing team's first player a
 * short wait with the ball, and hands over to Parent.MettreEnPlaceLaMonteeDeBalle. Every method
 * logs its own exceptions through Monitoring instead of rethrowing them.
 */
using LibMETIER.Matchs.Evenements;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Classes;

using System;
using System.Collections.Generic;

using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.ActionsFutures
{
public class EntreDeuxMilieuDeTerrain: ActionFuture
{
    #region public
    #region constructors
    public EntreDeuxMilieuDeTerrain(MatchJoue _parent) : base(_parent)
    {
    }
    #endregion constructors
    #region methods
    public override void MettreEnPlaceLAction()
    {
        try
        {
            #region initialisation des éléments relatifs à la action future
            this.InitialiserPositionsJoueurs();

            // Each jumper's score is Taille plus DetenteMatch plus three random terms. Random.Next
            // excludes its upper bound, so the terms fall in -3..2, -3..2 and 0..3, a total spread
            // of -6..+7. For example, Taille 200 and DetenteMatch 50 give a score between 244 and
            // 257.
            int titofAjoutePuissance = Parent.Equipes[0].Joueurs[4].ObjetJoueur.EtatCivil.Taille + Parent.Aleatoire.Next(-3, 3) + Parent.Equipes[0].Joueurs[4].ObjetJoueur.Attributs.DetenteMatch + Parent.Aleatoire.Next(-3, 3) + Parent.Aleatoire.Next(0, 4);
            int titofAjouteEnPuissanceAdverse = Parent.Equipes[1].Joueurs[4].ObjetJoueur.EtatCivil.Taille + Parent.Aleatoire.Next(-3, 3) + Parent.Equipes[1].Joueurs[4].ObjetJoueur.Attributs.DetenteMatch + Parent.Aleatoire.Next(-3, 3) + Parent.Aleatoire.Next(0, 4);

            int[] tableauDeChiffresPourDonnerUnResultatAleatoireAvecUneProbabiliteParDefaut = new[] { 1, 1, 1, 1, 4, 3, 2, 2, 2, 3 };
            int chiffreTire = tableauDeChiffresPourDonnerUnResultatAleatoireAvecUneProbabiliteParDefaut[Parent.Aleatoire.Next(0, 9)];

            byte numeroEquipeQuiDemarreAvecLeBallon = 0;

            // A tie goes to team 0 because the test is >=. BalleRemiseEnJeu always receives the
            // index of the other team.
            if (titofAjoutePuissance >= titofAjouteEnPuissanceAdverse) {
                numeroEquipeQuiDemarreAvecLeBallon = 0;
                Parent.Score.BalleRemiseEnJeu = 1;
            }
            else {
                numeroEquipeQuiDemarreAvecLeBallon = 1;
                Parent.Score.BalleRemiseEnJeu = 0;
            }

            // Possession is stored on the score before the restart below is set up, and that setup
            // looks up the team through Parent.GetRangEquipeQuiALaBalle.
            Parent.Score.EquipeQuiPossedeLaBalle = numeroEquipeQuiDemarreAvecLeBallon;
            
            // The system is chosen once here and passed down, so the ball-advance step uses the
            // same system for the whole restart.
            Systeme systemeAAppliquer = Parent.ChercherUnSystemeAAppliquer();

            this.InitialiserLaRemiseEnJeu(systemeAAppliquer);
            #endregion initialisation des éléments relatifs à la action future

            // The match is marked as running only when no exception has left the steps above. The
            // helper methods catch their own exceptions, so a failure inside them still lets this
            // line run.
            Parent.EtatDuMatch = EtatsMatch.EN_COURS;
        }
        catch (Exception except)
        {
            // The exception is logged and not rethrown, so any positions or score values already
            // set stay as they are.
            Monitoring.Exception(except, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion methods
    #endregion public

    #region private

    #region methods

    /// <summary>
    /// Méthode qui permet d'initialiser les positions de départ des joueurs
    /// </summary>
    private void InitialiserPositionsJoueurs()
    {
        try
        {
            Random random = new Random();

            // Every player of both teams receives this same shared target point, built from the
            // court constants with 1.8 as its third coordinate.
            Position positionPourAtteindreBallonDeLEntreDeuxMilieuDeTerrain = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2, 1.8);

            double abscissePosition = 0;
            double ordonneePosition = 0;

            // Joueurs équipe 1
            for (Int16 i = 1; i <= 5; i++)
            {

                Position positionAAtteindre;
                switch (i)
                {
                    case 1:
                        Int16 chiffreLigneUn = 0;
                        // Random.Next(0, 3) returns 0, 1 or 2, so the first player is moved back
                        // by 2 about one time in three, for example from x 11.23 to 9.23.
                        if (random.Next(0, 3) == 1)
                            chiffreLigneUn = 2;
                        abscissePosition = 11.23 - chiffreLigneUn;
                        ordonneePosition = 7.55;
                        break;
                    case 2:
                        abscissePosition = 11.37;
                        ordonneePosition = 10.67;
                        break;
                    case 3:
                        abscissePosition = 15.25;
                        ordonneePosition = 11.57;
                        break;
                    case 4:
                        abscissePosition = 15.04;
                        ordonneePosition = 5.96;
                        break;
                    case 5:
                        abscissePosition = 12.89;
                        ordonneePosition = 8.87;
                        break;
                }

                positionAAtteindre = new Position(abscissePosition, ordonneePosition);

                // The loop runs i from 1 to 5, and i - 1 maps it onto Joueurs[0] to Joueurs[4].
                // Each player gets a spot, the shared target and a wait-without-ball element.
                Parent.Equipes[0].Joueurs[i - 1].AjouterPosition(
                    positionAAtteindre,
                    positionPourAtteindreBallonDeLEntreDeuxMilieuDeTerrain,
                    new AttendreSansBallon()
                );
            }

            // Joueurs équipe 2
            abscissePosition = 0;
            ordonneePosition = 0;

            // The second team's spots roughly mirror the first team's around x 14: for example
            // 15.25 and 12.75, or 12.89 and 15.11, each pair sums to 28.
            for (Int16 i = 1; i <= 5; i++)
            {

                Position positionAAtteindre;
                switch (i)
                {
                    case 1:
                        Int16 chiffreLigneUn = 0;
                        if (random.Next(0, 3) == 1)
                            chiffreLigneUn = 2;
                        // Here the shift of 2 is added instead of subtracted, so the first player
                        // is pushed away in the other direction, for example from x 16.84 to
                        // 18.84.
                        abscissePosition = 16.84 + chiffreLigneUn;
                        ordonneePosition = 7.55;
                        break;
                    case 2:
                        abscissePosition = 16.56;
                        ordonneePosition = 10.67;
                        break;
                    case 3:
                        abscissePosition = 12.75;
                        ordonneePosition = 11.57;
                        break;
                    case 4:
                        abscissePosition = 12.89;
                        ordonneePosition = 5.96;
                        break;
                    case 5:
                        abscissePosition = 15.11;
                        ordonneePosition = 8.87;
                        break;
                }

                positionAAtteindre = new Position(abscissePosition, ordonneePosition);

                Parent.Equipes[1].Joueurs[i - 1].AjouterPosition(
                    positionAAtteindre,
                    positionPourAtteindreBallonDeLEntreDeuxMilieuDeTerrain,
                    new AttendreSansBallon()
                );
            }

            // Gestion du ballon
            abscissePosition = Terrain_CONSTANTES.DimensionDemiTerrainLargeur - 0.35;
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // integer. It does not truncate, so the ball's y can differ from a plain integer
            // division.
            ordonneePosition = Convert.ToInt32(Terrain_CONSTANTES.DimensionTerrainHauteur / 2);

            // The ball is placed 0.35 to one side of the half-width line, with the extra arguments
            // 0.7, 6 and true.
            Parent.BallonDuMatch.AjouterPosition(
                new Position(abscissePosition, ordonneePosition),
                0.7,
                (byte)6,
                true
            );

            // Placement du/des arbitres
            for (int numeroArbitre = 0; numeroArbitre < Parent.Arbitres.Count; numeroArbitre++) {
                Position positionArbitre = null;
                Position positionArbitreAChasser = new Position(Terrain_CONSTANTES.DimensionTerrainLargeur / 2, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);

                // Only rule sets with 2 or 3 referees, and referee numbers that match a case, get
                // a set spot. In every other case positionArbitre stays null and is passed on as
                // it is.
                switch (Parent.Score.ReglesDuMatch.NombreArbitres) {
                    case 2:
                        if (Parent.Arbitres[numeroArbitre].NumeroArbitre == 0) {
                            positionArbitre = Arbitres_CONSTANTES.POSITION_2_ENTRE_DEUX_0;
                        } else if (Parent.Arbitres[numeroArbitre].NumeroArbitre == 1) {
                            positionArbitre = Arbitres_CONSTANTES.POSITION_2_ENTRE_DEUX_1;
                        }
                        break;
                    case 3:
                        if (Parent.Arbitres[numeroArbitre].NumeroArbitre == 0) {
                            positionArbitre = Arbitres_CONSTANTES.POSITION_3_ENTRE_DEUX_0;
                        } else if (Parent.Arbitres[numeroArbitre].NumeroArbitre == 1) {
                            positionArbitre = Arbitres_CONSTANTES.POSITION_3_ENTRE_DEUX_1;
                        } else if (Parent.Arbitres[numeroArbitre].NumeroArbitre == 2) {
                            positionArbitre = Arbitres_CONSTANTES.POSITION_3_ENTRE_DEUX_2;
                        }
                        break;
                }

                // Each referee gets the court centre as its target, whatever spot it was given.
                Parent.Arbitres[numeroArbitre].AjouterPosition(
                    positionArbitre,
                    positionArbitreAChasser,
                    new AttendreSansBallonArbitre()
                );
            }

            // Remplacants & Coachs
            this.InitialiserPositionsRemplacants();
            // Coaches are placed before the score snapshot and the pathfinder refresh that follow,
            // so both of those run after every element has been placed.
            this.InitialiserPositionsCoachs();

            // Ajouter l'état du score
            Parent.Score.AjouterEtatScoreActuel();

            // Mise à jour des positions du pathfinder
            Parent.RafraichirToutesLesPositionsDuPathFinder(true, true);

        }
        catch (Exception exc)
        {
            // A failure is logged here and is not passed to MettreEnPlaceLAction, which then goes
            // on with the possession draw.
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Méthode qui permet d'initialiser les remplaçants
    /// </summary>
    private void InitialiserPositionsRemplacants() {
        try {
            // The call is wrapped in its own try block, so an error in placing the substitutes is
            // logged without stopping the coach placement that follows.
            Parent.AjouterUnePositionAuxRemplacants();
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Méthode qui permet d'initialiser les coachs
    /// </summary>
    private void InitialiserPositionsCoachs() {
        try {
            // As with the substitutes, an error here is only logged, and the caller goes on with
            // the score snapshot and the pathfinder refresh.
            Parent.AjouterUnePositionAuxCoachs();
        }
        catch (Exception exc) {
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Méthode qui ajoute un objectif 'permanent' sur un joueur
    /// Objectif 'permanent', car il est du type 'attendre avec le ballon'
    /// </summary>
    private void InitialiserLaRemiseEnJeu(Systeme _systemeAAppliquer)
    {
        try
        {
            Random random = new Random();

            #region remise à zéro de objectifARealiser si ce n'est pas déjà fait
            // Existing objectives of players and referees are cleared first, so the objective
            // added below is not queued behind objectives from the previous phase.
            Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
            #endregion remise à zéro de objectifARealiser si ce n'est pas déjà fait

            Position positionPourAtteindreBallonPendantLaRemiseEnJeu = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_PANIER_MARQUE);
            Position positionPourAtteindreBallonPendantLaRemiseEnJeuPourLeMeneur = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_PANIER_MARQUE);

            if (Parent.Score.IsDroite) {
                positionPourAtteindreBallonPendantLaRemiseEnJeu = Match.InverserCoordonnees(positionPourAtteindreBallonPendantLaRemiseEnJeu, false);
                positionPourAtteindreBallonPendantLaRemiseEnJeuPourLeMeneur = Match.InverserCoordonnees(positionPourAtteindreBallonPendantLaRemiseEnJeu, false);
            }

            // Recherche du numéro d'équipe pour qui il faut réaliser l'opération (qui a le ballon)
            int rangEquipePourRemiseEnJeu = Parent.GetRangEquipeQuiALaBalle();

            // The first player of the possessing team waits with the ball for a random 100 to 499
            // ms. The 24-second reset and the clock restart are listed to fire at the start of
            // this wait.
            Parent.Equipes[rangEquipePourRemiseEnJeu].Joueurs[0].AjouterObjectifARealiser(
                new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreAvecBallon()
                    {
                        AttenteEffectueeEnMs = 0,
                        EvenementsAFaireAuDebutDeLAction = new List<Event>()
                        {
                            new Reset24Secondes(),
                            new RemettreTempsADefiler()
                        },
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = random.Next(100, 500)
                    },
                    EstAtteint = false
                }
            );

            // The ball advance is set up only after the wait objective, so it comes after that
            // wait in the player's objectives.
            Parent.MettreEnPlaceLaMonteeDeBalle(_systemeAAppliquer);

        }
        catch (Exception exc)
        {
            // The exception is logged and swallowed, and the caller still marks the match as
            // running.
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion methods

    #endregion private


}
}

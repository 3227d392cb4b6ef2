using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Images;
using LibMETIER.Joueurs;
using LibMETIER.Objectifs;
using LibMETIER.Recompenses;
using LibMETIER.Scouting;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Images;
using LibSVC.Joueurs;
using LibSVC.Joueurs.ManifestationInterets;
using LibSVC.Objectifs;
using LibSVC.Options;
using LibSVC.Recompenses;
using LibSVC.Scouting;
using LibSVC.Simulations;
using Xunit;
using static JobsTests;

[Collection("Connexion_Bdd")]
public class SeasonTests : IDisposable
{
    readonly JobsTests jobs = new JobsTests();

    public void Dispose() => jobs.Dispose();

    void AucuneErreur() => jobs.AucuneErreur();

    // GestionContrats.FaireLeRecrutementDesEquipesNonJouables on 25 August fills every NBA team to 14 from the free players;
    // the league's regular season then ends and its playoff phase (4 teams) is drawn from the standings.
    [Fact]
    public void LaCarrierePasseLe25AoutEtAtteintLesPlayoffs()
    {
        NouvelleCarriere(3);
        SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_competition = 1") > 0, 200);
        AucuneErreur();
        Assert.True(Partie_Memoire.DateActuelle > new DateTime(2018, 8, 26));
        Assert.Equal(0, Compter("SELECT COUNT(*) FROM DYN_equipe e WHERE championnat_id = 44 AND (SELECT COUNT(*) FROM DYN_joueur j WHERE j.team_id = e.id_equipe) < 14"));
        // Competitions (job 28): StandingsTeamsController's standings and PhaseEliminationController's bracket of the top 4.
        short annee = Calculs.GetAnneeDebut();
        var classement = Classements_SVC.RechercherLesClassementsClassiques(1, annee, 1);
        Assert.Equal(8, classement.Count);
        Assert.All(classement, c => Assert.Equal(14, c.Victoires + c.Defaites));
        var tableau = Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(1, 4, annee);
        Assert.Equal(6, tableau.Count);
        var equipes = tableau.Select(u => Calendrier_SVC.RechercherMatchParId(u.IdMatch)).SelectMany(m => new[] { m.EquipeHome, m.EquipeAway });
        Assert.Equal(classement.Where(c => c.Position <= 4).Select(c => c.IdEquipe).OrderBy(i => i), equipes.Distinct().OrderBy(i => i));
        // A best-of-3 semi-final won 2-1 on games (81-80, 81-80, 50-80) but lost on points: the final ranking
        // (PhasePlayoffs.RetournerLeClassementFinalDeLaPhase) lists the team that lost two games as the semi-final loser.
        var serie = tableau.Where(u => u.IndexMatch == 0).Select(u => Calendrier_SVC.RechercherMatchParId(u.IdMatch)).OrderBy(m => m.DateDuMatch).ToList();
        Assert.Equal(3, serie.Count);
        int vainqueur = serie[0].EquipeHome, vaincu = serie[0].EquipeAway;
        for (int g = 0; g < 3; g++)
        {
            int scoreVainqueur = g < 2 ? 81 : 50;
            using (var c = new System.Data.SQLite.SQLiteCommand("INSERT INTO DYN_resultat (id_match, home_score, away_score) VALUES (@id, @home, @away)", Connexion_Bdd.getCurrentSQLiteConnection().Item1))
            {
                c.Parameters.AddWithValue("@id", serie[g].IdMatch);
                c.Parameters.AddWithValue("@home", serie[g].EquipeHome == vainqueur ? scoreVainqueur : 80);
                c.Parameters.AddWithValue("@away", serie[g].EquipeHome == vainqueur ? 80 : scoreVainqueur);
                c.ExecuteNonQuery();
            }
        }
        var playoffs = Competitions_SVC.RechercherCompetitionParId(1).Regles.ListePhases.Single(p => p.Id == 4);
        var rangs = playoffs.RetournerLeClassementFinalDeLaPhase(new List<int>());
        Assert.Contains(vaincu, rangs);
        Assert.DoesNotContain(vainqueur, rangs);
    }

    // CreationLogoController's parts (DisplayLogoResources) and the logo a created team gets (LogoEquipe_SVC), saved as a PNG.
    [Fact]
    public void LogoDeLEquipeAvecLesPiecesDuModele()
    {
        NouvelleCarriere(3);
        List<RessourceGenerationImage> formes = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(1);
        List<RessourceGenerationImage> symboles = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(2);
        Assert.NotEmpty(formes);
        Assert.NotEmpty(symboles);
        string dossier = Directory.CreateDirectory(Path.Combine(Options_CONSTANTES.dossierMesDocuments, "logos")).FullName;
        LogoEquipe_SVC.CreerLogoAleatoireEquipe(formes, symboles, EquipesClubs_SVC.RechercherEquipeParId(3), "", dossier);
        AucuneErreur();
        LogoEquipe logo = LogoEquipe_SVC.RechercherLogoEquipe(3);
        Assert.NotNull(logo);
        Assert.True(File.Exists(Path.Combine(dossier, EquipesClubs_SVC.RechercherEquipeParId(3).AbrevLogo + ".png")));
    }

    // SatisfactionTeamController's gauges and objectives, then ChangeObjectiveController: distinct offers, a new one saved.
    [Fact]
    public void SatisfactionEtObjectifsRenegocies()
    {
        NouvelleCarriere(3);
        Assert.InRange(Satisfaction_SVC.RechercherSatisfactionDUneEquipe(3).Satisfaction_dirigeant, 1f, 100f);
        Objectif objectif = Objectifs_SVC.RechercheTousLesObjectifsByEquipe(3).Single(o => o.IdCompetition == 1);
        Assert.NotEqual(Localisation.GetStringFromResources("REUNION_OBJECTIF_AUCUN"), Objectifs_SVC.RechercherLeNomDeLObjectif(objectif.Objectif_dirigeant, objectif));
        var offres = Objectifs_SVC.RechercherTousLesObjectifsPossiblePourUneCompetition(Competitions_SVC.RechercherCompetitionParId(1), true);
        Assert.Equal(offres.Count, offres.Select(o => Objectifs_SVC.RechercherLeNomDeLObjectif(o)).Distinct().Count());
        ObjectifCompetition modeste = offres.OrderBy(o => o.PositionBudgetOuRenomee).Last(o => o.TypeObjectif != 0);
        objectif.Objectif_coach = modeste.TypeObjectif;
        objectif.OrdrePhaseObjectifCoach = modeste.OrdrePhaseObjectif;
        objectif.IdCompetitionObjectifCoach = modeste.IdCompetitionObjectif;
        Objectifs_SVC.UpdateUnObjectif(objectif);
        AucuneErreur();
        Assert.Equal(modeste.TypeObjectif, Objectifs_SVC.RechercheTousLesObjectifsByEquipe(3).Single(o => o.IdCompetition == 1).Objectif_coach);
        // The season's end (SatisfactionsDesObjectifsFinChampionnatByEquipe): the league's smallest budget, asked for mid-table
        // (4) by board and coach alike, ends on its only relegation spot (8th), where it was expected: graded 8, not 5.
        Competition ligue = Competitions_SVC.RechercherCompetitionParId(1);
        ligue.Regles.ListeRelegationsPromotions.Add(new CompetitionRelegationPromotion(0, 1, 0, 255, 0, 0, 8, 0));
        var finaux = Classements_SVC.RechercherLesClassementsClassiques(1, Calculs.GetAnneeDebut(), 1).OrderByDescending(c => EquipesClubs_SVC.RechercherEquipeParId(c.IdEquipe).Budget)
            .Select((c, i) => new ClassementFinal(1, c.IdEquipe, (short)(i + 1), Calculs.GetAnneeDebut(), 0)).ToList();
        Objectif petit = Objectifs_SVC.RechercheTousLesObjectifsByEquipe(finaux[7].IdEquipe).Single(o => o.IdCompetition == 1);
        petit.Objectif_dirigeant = petit.Objectif_coach = 4;
        petit.OrdrePhaseObjectif = petit.OrdrePhaseObjectifCoach = 255;
        petit.IdCompetitionObjectif = petit.IdCompetitionObjectifCoach = 1;
        Objectifs_SVC.UpdateUnObjectif(petit);
        Objectifs_SVC.SatisfactionsDesObjectifsFinChampionnatByEquipe(petit.Id_equipe, ligue, finaux[7], Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(ligue, 255), finaux);
        AucuneErreur();
        Assert.Equal(8, Objectifs_SVC.RechercheTousLesObjectifsByEquipe(petit.Id_equipe).Single(o => o.IdCompetition == 1).Note_satisfaction);
    }

    // A college coach (recruitment 2): ProspectsController's free prospects, CallPlayerController's call to one of them
    // (the player's interest records the approach), then a visit and an invitation, each with its bank line; a club's squad
    // takes in its youth team.
    [Fact]
    public void EspoirsAppelesParUnCollegeEtEquipeDeJeunes()
    {
        NouvelleCarriere(401);
        Joueur espoir = Joueurs_SVC.RechercherTousLesJoueursJeunes().First(j => j.EtatCivil.IdEquipe == 0);
        Assert.Equal(3, Interets_Equipes_SVC.RechercherLeNombreDInteractionsRestantesAvecCeJoueur(espoir.EtatCivil.IdJoueur, 401));
        var appel = new AppelJoueur(espoir.EtatCivil.IdJoueur, 401, Partie_Memoire.DateActuelle, 1, 0);
        Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueur(Equipes_SVC.RechercherEquipeParId(401), espoir, appel);
        AucuneErreur();
        Assert.Equal(1, Interets_Equipes_SVC.RechercherTousLesInteretsDUnJoueur(espoir.EtatCivil.IdJoueur).Single(u => u.IdEquipe == 401).NombreApprochesEquipe);
        // A visit and an invitation, each paid with its bank line.
        Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueur(Equipes_SVC.RechercherEquipeParId(401), espoir, new VisiteCoachChezLeJoueur(espoir.EtatCivil.IdJoueur, 401, Partie_Memoire.DateActuelle));
        Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueur(Equipes_SVC.RechercherEquipeParId(401), espoir, new InvitationVisiteInfrastructures(espoir.EtatCivil.IdJoueur, 401, Partie_Memoire.DateActuelle));
        AucuneErreur();
        foreach (byte type in new[] { Banque_CONSTANTES.TYPE_TRANSAC_VISITE_JOUEUR, Banque_CONSTANTES.TYPE_TRANSAC_INVITATION_VISITE_INFRASTRUCTURES_JOUEUR })
            Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_banque WHERE prix < 0 AND id_equipe = 401 AND type = " + type));
        Assert.Equal(13, EquipesClubs_SVC.RechercherEquipeEspoirAssociee(3).IdEquipe);
        Assert.Contains(Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(3), j => j.Statut == 1 && j.EtatCivil.IdEquipe == 13);
    }

    // ReportScoutController's factors (Scouting_SVC.FaireUnRapportCompletDuJoueur, exact notes): a player of little
    // sociability with fewer than 4 of the user's players within 4 years of his age gets the age-gap factor (30), not the
    // hard-worker one (29), which only a work note of 16 or more gives.
    [Fact]
    public void RapportDeScoutPeuSociableLoinDeLAgeDeLEquipe()
    {
        NouvelleCarriere(3);
        var equipe = EquipesClubs_SVC.RechercherEquipeParId(3);
        var joueursEquipe = Joueurs_SVC.RechercherJoueursEquipe(equipe);
        Joueur joueur = Joueurs_SVC.RechercherTousLesJoueurs().First(j => j.EtatCivil.Sexe == equipe.Sexe && j.Mental.Sociabilite <= 10
            && j.Mental.Travail < 15 && joueursEquipe.Count(u => Math.Abs(u.EtatCivil.Age - j.EtatCivil.Age) <= 4) < 4);
        var rapport = new RapportScouting { IdJoueur = joueur.EtatCivil.IdJoueur, IdEquipe = joueur.EtatCivil.IdEquipe, DateRapport = Partie_Memoire.DateActuelle };
        Scouting_SVC.FaireUnRapportCompletDuJoueur(joueur, false, rapport, false, true);
        AucuneErreur();
        Assert.Contains(rapport.Items, i => i.TypeItem == 30);
        Assert.DoesNotContain(rapport.Items, i => i.TypeItem == 29);
    }

    // The season's player awards (RecompensesJoueur_SVC, GererRecompensesJoueurs_SVC) under league rules a mod may set: the
    // young-player award of the first-year rule (1 for the year, 57 for the month) won by the user's player brings his
    // message (59, 66); after the first results, rookie fives per conference under the age rule are drawn without error.
    [Fact]
    public void RecompensesDesJeunesSelonLesReglesDeLaLigue()
    {
        NouvelleCarriere(3);
        Competition ligue = Competitions_SVC.RechercherCompetitionParId(1);
        short annee = Calculs.GetAnneeDebut();
        int idJoueur = Joueurs_SVC.RechercherJoueursEquipe(3)[0].EtatCivil.IdJoueur;
        RecompensesJoueur_SVC.EnvoyerEmailJoueur(idJoueur, new RecompenseIndividuelleJoueur(0, idJoueur, 1, 3, annee, 0, 255, 1, 3, 0, 0, 255), ligue);
        RecompensesJoueur_SVC.EnvoyerEmailJoueur(idJoueur, new RecompenseIndividuelleJoueur(0, idJoueur, 1, 3, annee, 0, 255, 57, 2, 0, 0, 255), ligue);
        AucuneErreur();
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 59"));
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 66"));

        SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_classement WHERE victoire + defaite > 0") > 0, 60);
        CompetitionInformationsRecompenses regles;
        using (var c = new System.Data.SQLite.SQLiteCommand("INSERT INTO STA_conferences (id, id_competition, nom) VALUES (1, 1, 'Est'); UPDATE STA_competition_recompenses_informations"
            + " SET type_5_jeune_a_generer_annee = 2, nombre_5_jeune_a_generer_annee = 1, type_choix_jeune = 0 WHERE id_competition = 1;"
            + " SELECT * FROM STA_competition_recompenses_informations WHERE id_competition = 1", Connexion_Bdd.getCurrentSQLiteConnection().Item1))
        using (var r = c.ExecuteReader())
        {
            r.Read();
            regles = new CompetitionInformationsRecompenses(r);
        }
        new GererRecompensesJoueurs_SVC(Calendrier_SVC.RechercherMatchParChampionnat(1)).CreerRecompenses(regles, ligue, 3, 0, 255, annee);
        AucuneErreur();
    }
}

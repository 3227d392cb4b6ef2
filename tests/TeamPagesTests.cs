using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LibBDD;
using LibCONSTANTES.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Pages whose Inspector data (tabs, names, arrays, ranges) the stand-in leaves blank, opened as GameController opens them
// on a career of club 3.
[Collection("Connexion_Bdd")]
public class TeamPagesTests : IDisposable
{
    readonly GameController jeu;

    public TeamPagesTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
        jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        for (int i = 0; i < 3000 && jeu.grid_centre.GetComponentsInChildren<HomeController>().Length == 0; i++) { PlayerLoop.Frame(); Thread.Sleep(10); }
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        JobsTests.NouvelleCarriere(3);
    }

    public void Dispose() => Connexion_Bdd.quitterLaPartie(false);

    static readonly PointerEventData clic = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };

    // Job 10: the squad page's four tabs, contracts and jerseys included for the user's club.
    [Fact]
    public void EffectifAvecStatistiquesContratsEtMaillots()
    {
        jeu.afficher_joueurs_equipe(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<PlayersTeamController>();
        Assert.Equal(4, page.tabControl1.TabObjects.Length);
        Assert.Single(page.GetComponentsInChildren<TeamStatsPlayersController>());
        Assert.Single(page.GetComponentsInChildren<ContractsPlayersController>());
        Assert.Single(page.GetComponentsInChildren<TeamJerseysController>());
    }

    // Job 13: the upper north stand's ticket price raised, its enlargement requested, the commerce tab saved unchanged.
    [Fact]
    public void SalleTribuneNordPrixAgrandissementEtCommerces()
    {
        jeu.afficher_infrastructures(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<TeamArenaController>();
        var salle = EquipesClubs_SVC.RechercherEquipeParId(3).Salle;
        int buvettes = salle.getNbBuvettes();
        page.nord2.OnPointerClick(clic);
        page.numericUpDownPrixPlaces.Value = 25;
        page.boutonSauvegarderPrix_PreviewMouseLeftButtonDown();
        page.numericUpDownPlaces.Value = salle.getTribuneCapacite(2, "nord") + 100;
        page.numericUpDownPlaces_ValeurChanged(page.numericUpDownPlaces, page.numericUpDownPlaces.Value);
        page.boutonSauvegarderTravaux_PreviewMouseLeftButtonDown();
        jeu.GetComponentInChildren<PopupController>().ClickButton2();
        page.button_Commerce_Ok_Click();

        Assert.Equal(25.0, salle.getTribunePrix(2, "nord"));
        Assert.True(Salle_SVC.getEnDemandeTravaux(3, salle.IdSalle));
        Assert.True(buvettes > 0);
        Assert.Equal(buvettes, salle.getNbBuvettes());
        Assert.True(salle.getBuvettePrixBiere() > 0);
    }
}

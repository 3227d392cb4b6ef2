using System;
using System.IO;
using System.Linq;
using System.Threading;
using LibCONSTANTES.Options;
using LibLOCA;
using LibBDD;
using LibMEMOIRE.Equipes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Connexion_Bdd")]
public class AssetsTests
{
    static void Frames(Func<bool> fini)
    {
        for (int i = 0; i < 3000 && !fini(); i++)
        {
            PlayerLoop.Frame();
            Thread.Sleep(10);
        }
    }

    static void Clic(ExtendedButton bouton) =>
        bouton.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });

    static GameController Demarrer()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid().ToString("N"));
        var jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        Frames(() => jeu.grid_centre.GetComponentsInChildren<HomeController>().Length > 0);
        return jeu;
    }

    [Fact]
    public void DemarreJusquAuMenuPrincipalPuisOuvreLaNouvellePartie()
    {
        var jeu = Demarrer();
        Assert.Same(jeu, GameController.This);
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<HomeController>());

        string nom = "Menu " + Localisation.GetStringFromResources("NEW_PARTIE_TITRE");
        Clic(jeu.header.Buttons.GetComponentsInChildren<ExtendedButton>().Single(b => b.name == nom));
        PlayerLoop.Frame();

        Assert.Single(jeu.grid_centre.GetComponentsInChildren<NewCareerController>());
        Assert.Empty(jeu.grid_centre.GetComponentsInChildren<HomeController>());
    }

    [Fact]
    public void CreeUneCarriereJusquAuChoixDeLEquipe()
    {
        var jeu = Demarrer();
        Clic(jeu.header.Buttons.GetComponentsInChildren<ExtendedButton>().Single(b => b.name == "Menu " + Localisation.GetStringFromResources("NEW_PARTIE_TITRE")));
        PlayerLoop.Frame();
        jeu.grid_centre.GetComponentInChildren<NewCareerController>().image_valider_MouseDown();
        Frames(() => jeu.grid_centre.GetComponentsInChildren<ChooseTeamController>().Length > 0);

        Assert.Single(jeu.grid_centre.GetComponentsInChildren<ChooseTeamController>());
        Assert.True(File.Exists(Path.Combine(Connexion_Bdd.DossierSauvegarde, "Career_001.pbmsave")));
        Assert.NotEmpty(EquipesClubs_Memoire.ListeEquipe);
    }
}

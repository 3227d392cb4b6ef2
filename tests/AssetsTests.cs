using System;
using System.IO;
using System.Linq;
using System.Threading;
using LibCONSTANTES.Options;
using LibLOCA;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Connexion_Bdd")]
public class AssetsTests
{
    [Fact]
    public void DemarreJusquAuMenuPrincipalPuisOuvreLaNouvellePartie()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid().ToString("N"));
        var jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        for (int i = 0; i < 500 && jeu.grid_centre.GetComponentsInChildren<HomeController>().Length == 0; i++)
        {
            PlayerLoop.Frame();
            Thread.Sleep(10);
        }
        Assert.Same(jeu, GameController.This);
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<HomeController>());

        string nom = "Menu " + Localisation.GetStringFromResources("NEW_PARTIE_TITRE");
        ExtendedButton bouton = jeu.header.Buttons.GetComponentsInChildren<ExtendedButton>().Single(b => b.name == nom);
        bouton.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        PlayerLoop.Frame();

        Assert.Single(jeu.grid_centre.GetComponentsInChildren<NewCareerController>());
        Assert.Empty(jeu.grid_centre.GetComponentsInChildren<HomeController>());
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LibBDD;
using LibCONSTANTES.IHM;
using LibCONSTANTES.Options;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using UnityEngine;
using Xunit;

// Pages of the game booted in the engine stand-in, driven through their handlers.
[Collection("Connexion_Bdd")]
public class PagesTests : IDisposable
{
    readonly GameController jeu;

    public PagesTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
        jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        Frames(() => jeu.grid_centre.GetComponentsInChildren<HomeController>().Length > 0);
    }

    public void Dispose() => Connexion_Bdd.quitterLaPartie(false);

    static void Frames(Func<bool> fini)
    {
        for (int i = 0; i < 5000 && !fini(); i++) PlayerLoop.Frame();
    }

    static T Trouver<T>() where T : Component => PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault();

    // A text (destroyed, not pooled) holding a row that holds a cell: the row and the cell go back to their pools once each.
    [Fact]
    public void DetruireRendLesDescendantsPoolesUneFois()
    {
        PrefabCreationController prefabs = jeu.Prefabs;
        Queue<GameObject> cellules = prefabs.poolDictionary["CellText"].ListPooledObjects;
        GameObject texte = prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
        GameObject ligne = prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.RowDatagrid);
        GameObject cellule = prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellText);
        ligne.transform.SetParent(texte.transform);
        cellule.transform.SetParent(ligne.transform);
        int avant = cellules.Count;

        prefabs.DestroyPooledObject(texte);

        Assert.Equal(avant + 1, cellules.Count);
        Assert.Equal(1, cellules.Count(c => c == cellule));
        Assert.Equal(1, prefabs.poolDictionary["RowDatagrid"].ListPooledObjects.Count(l => l == ligne));
        Assert.False(texte.activeSelf);
        Assert.DoesNotContain(texte, prefabs.poolDictionary["ExtendedText"].ListPooledObjects);
    }

    // Draft day of an NBA career (SimulerLaDraft's control): the user's pick made by the service's choice, then the other
    // teams' picks to the last one.
    [Fact]
    public void LaDraftVaJusquAuDernierChoixApresCeluiDeLUtilisateur()
    {
        JobsTests.NouvelleCarriere(326);
        Drafts_SVC.GenererJoueursInscritsALaDraft(44);
        Drafts_SVC.GenererTirageAuSortDraft(44, true);
        Partie_Memoire.DateActuelle = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(Competitions_SVC.RechercherCompetitionParId(44));
        int nb = Math.Min(60, Drafts_SVC.RechercherJoueursInscritsALaDraft(44, Partie_Memoire.DateActuelle.Year).Count);
        IHM_Memoire.AjouterUnControleAAfficher(IHM_CONSTANTES.AfficherLaDraft, 44);
        ControlsToDisplay.GererLesControlesAAfficher();
        SimulationDraftController draft = Trouver<SimulationDraftController>();

        int choix = 0;
        for (int i = 0; i < 5000 && !draft.button_continuer.gameObject.activeSelf; i++)
        {
            PlayerLoop.Frame();
            ChoiceUserDraftController fenetre = Trouver<ChoiceUserDraftController>();
            if (fenetre == null) continue;
            choix++;
            fenetre.button3_Click();
        }

        Assert.True(draft.button_continuer.gameObject.activeInHierarchy);
        Assert.Equal(Drafts_SVC.RechercherDraftPicks(44, Partie_Memoire.DateActuelle.Year).Count(p => p.idt == 326), choix);
        Assert.Equal(nb, draft._Data.Count);
    }
}

using System;
using System.IO;
using System.Linq;
using DataEditor;
using LibBDD;
using Xunit;

// Mono n'a pas WPF : les classes de l'éditeur qui touchent un type WPF (memoire_service, MainWindow, calculs) ne s'exécutent pas ici
[Collection("Connexion_Bdd")]
public class DataEditorTests
{
    [Fact]
    public void RechercheDesJoueursDeLaBaseSansAccentNiCasse()
    {
        Connexion_Bdd.MettreStringFullpath(Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, Connexion_Bdd.NOM_BDD_DEFAULT + ".pbmsave"));
        try
        {
            var joueurs = LibDAO.Joueurs.Joueurs_DAO.RechercherTousLesJoueurs(DateTime.Now, true, true);
            var trouves = liste_service.TrierSelonNom(new[] { "ESNARD", "Théo" }, joueurs);
            Assert.NotEmpty(trouves);
            Assert.Equal(joueurs.Where(j => j.EtatCivil.Joueur_nom == "Esnard" && j.EtatCivil.Joueur_prenom == "Theo"), trouves);
            Assert.Equal(joueurs.Count, liste_service.TrierSelonNom(new string[0], joueurs).Count);
        }
        finally { Connexion_Bdd.quitterLaPartie(false); }
    }
}

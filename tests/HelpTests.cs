using System.Linq;
using Assets.Prefabs.Home;
using LibSVC.Tutoriels;
using Xunit;

[Collection("Connexion_Bdd")]
public class HelpTests
{
    // A page's tutorial as TutorielsController shows and closes it and the help menu shows it again,
    // a hint as HintsController draws it, the manual's address as ManualController asks for it.
    [Fact]
    public void TutorielAstuceEtManuel()
    {
        using (new JobsTests())
        {
            JobsTests.NouvelleCarriere(3);
            var tutoriel = Tutoriels_SVC.RechercherTousLesTutorielsDeLaPage("messagerie").First(t => t.Id == 1);
            Assert.StartsWith("Welcome to your club.", Tutoriels_SVC.RechercherLeTexteDUnTutoriel(tutoriel));
            tutoriel.EstRealise = true;
            Tutoriels_SVC.ChangerLaRealisationDUnTutoriel(tutoriel.Id, true);
            Assert.Equal(1, JobsTests.Compter("SELECT is_realized FROM DYN_tutoriel WHERE id = 1"));
            Tutoriels_SVC.ActiverLesTutorielsDeLaPage("messagerie");
            Assert.False(tutoriel.EstRealise);

            string astuce = HintsController.getRandomHint();
            Assert.True(astuce.Length > 0 && !astuce.Contains("#") && !astuce.StartsWith("Tip"), astuce);
            Assert.Matches(@"^http://www\.game-manual\.example/getBPM\.php\?v=2019&type=\w+&lang=en$", Manuel_SVC.GetUrlManuel());
        }
    }
}

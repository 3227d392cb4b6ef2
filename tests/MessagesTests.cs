using System.Linq;
using Assets.Prefabs.Emails.TypesEmails;
using LibMEMOIRE.Partie;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Messageries;
using UnityEngine;
using Xunit;

[Collection("Connexion_Bdd")]
public class MessagesTests
{
    // Simulation.EnvoyerResumeMatch's report after the club's first home match, as MessagingScript shows it.
    [Fact]
    public void LeResumeDuMatchNommeLEquipeDeLAffluence()
    {
        AssetsTests.Demarrer();
        JobsTests.NouvelleCarriere(3);
        // Simulates until a type-74 email exists for a match that team 3 played at home. The same
        // filter picks that email below.
        JobsTests.SimulerJusquA(() => Messagerie_SVC.RechercherTousLesEmails().Any(m => m.TypeEmail == 74 && Calendrier_SVC.RechercherMatchParId(m.Info2).EquipeHome == 3), 40);
        var mess = Messagerie_SVC.RechercherTousLesEmails().First(m => m.TypeEmail == 74 && Calendrier_SVC.RechercherMatchParId(m.Info2).EquipeHome == 3);
        var bloc = new MessageEmailType74(mess).GetContenuEmail(new GameObject().AddComponent<MessagingScript>());
        string texte = bloc.GetComponent<ExtendedTextController>().TextMeshPro.text;
        // Searches only from the upper-cased attendance label on, where the home team's short name
        // must follow as a link.
        string affluence = texte.Substring(texte.IndexOf(LibLOCA.Localisation.GetStringFromResources("SALLE_AFFLUENCE").ToUpper()));
        Assert.Contains(">" + Equipes_SVC.RechercherEquipeParId(3).NomCourtEquipe + "</link> drew", affluence);
        // Once the colour tag is removed, any "#" left is a token that was never replaced.
        Assert.DoesNotContain("#", texte.Replace("<#FF6A00>", ""));
    }
}

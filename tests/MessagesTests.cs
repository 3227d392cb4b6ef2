/*
 * Checks two English texts from a fresh career with team 3, each reached through the game's own
 * services. One test simulates days until the club's first home match report arrives, then builds
 * that email as the inbox would. The other runs a draft, inserts a rookie season for the first
 * pick and reads his career sentences a year later. Both share the Connexion_Bdd collection, so
 * xUnit never runs them in parallel with the other tests there.
 */
using System;
using System.Linq;
using Assets.Prefabs.Emails.TypesEmails;
using LibMEMOIRE.Partie;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Statistiques;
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
        // Stops after at most 40 days, once a type 74 message's match (Info2) had team 3 at home;
        // the next line picks that same message.
        JobsTests.SimulerJusquA(() => Messagerie_SVC.RechercherTousLesEmails().Any(m => m.TypeEmail == 74 && Calendrier_SVC.RechercherMatchParId(m.Info2).EquipeHome == 3), 40);
        var mess = Messagerie_SVC.RechercherTousLesEmails().First(m => m.TypeEmail == 74 && Calendrier_SVC.RechercherMatchParId(m.Info2).EquipeHome == 3);
        var bloc = new MessageEmailType74(mess).GetContenuEmail(new GameObject().AddComponent<MessagingScript>());
        string texte = bloc.GetComponent<ExtendedTextController>().TextMeshPro.text;
        // Keeps only the text from the upper-cased attendance heading on, so the team-name check
        // reads the attendance sentence.
        string affluence = texte.Substring(texte.IndexOf(LibLOCA.Localisation.GetStringFromResources("SALLE_AFFLUENCE").ToUpper()));
        Assert.Contains(">" + Equipes_SVC.RechercherEquipeParId(3).NomCourtEquipe + "</link> drew", affluence);
        // Removes the one colour tag that holds '#', so any other '#' fails.
        Assert.DoesNotContain("#", texte.Replace("<#FF6A00>", ""));
    }

    // A June draft's first pick and his rookie season (October to April) with the drafting team, as the career sentences of
    // the player file and the news tell it the next June: the season counts as played since the draft.
    [Fact]
    public void LaSaisonDeRookieCompteApresLaDraftDeJuin()
    {
        AssetsTests.Demarrer();
        JobsTests.NouvelleCarriere(3);
        Drafts_SVC.GenererJoueursInscritsALaDraft(44);
        // Registers the entrants and draws the order before the date moves to the draft.
        Drafts_SVC.GenererTirageAuSortDraft(44, true);
        Partie_Memoire.DateActuelle = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(Competitions_SVC.RechercherCompetitionParId(44));
        Drafts_SVC.SimulerLaDraft(Competitions_SVC.RechercherCompetitionParId(44));
        int annee = Partie_Memoire.DateActuelle.Year;
        var pick = Drafts_SVC.RechercherDraftPicks(44, annee).First(p => p.joueur_choisi > 0);
        // 700 points over 70 games gives the expected 10 points a game; 70 × 1200 seconds is 20
        // minutes each.
        var saison = new StatistiquesArchivesJoueur(pick.joueur_choisi, pick.idt, 44, 0, 0) { DateDebutPeriode = new DateTime(annee, 10, 20), DateFinPeriode = new DateTime(annee + 1, 4, 15), NbMatchsJoues = 70, PointsTotalPeriode = 700, SecondesPeriode = 70 * 1200 };
        StatistiquesArchivesJoueurs_SVC.InsererStatistiquesArchivesJoueurs(saison);
        var joueur = Joueurs_SVC.RechercherJoueurParId(pick.joueur_choisi);
        // The first of June after the season's April end.
        DateTime juin = new DateTime(annee + 1, 6, 1);

        string texte = string.Join(" ", Messagerie_SVC.RechercherDescriptionCarriereJoueurDansCompetition(joueur, 44, juin, pick.idt).Select(s => s.Text));
        Assert.Contains("70 games so far, with 10 points", texte);
        // The same sentence must appear in the career description that covers every competition.
        texte = string.Join(" ", Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, juin).Select(s => s.Text));
        Assert.Contains("70 games so far, with 10 points", texte);
    }
}

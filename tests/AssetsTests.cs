using System;
using System.IO;
using System.Linq;
using System.Threading;
using LibCONSTANTES.Options;
using LibLOCA;
using LibBDD;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.IHM;
using LibCONSTANTES.IHM;
using LibSVC.Calendriers;
using LibMEMOIRE.Partie;
using Assets.Prefabs.Design.InformationsSimulation;
using Assets.Prefabs.Emails.TypesEmails;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Simulations;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Partie;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Connexion_Bdd")]
public class AssetsTests
{
    /// <summary>
    /// Steps the player loop until fini returns true, for at most 3000 frames. With the 10 ms
    /// sleep, that is at least 30 seconds before it gives up. It returns silently on the limit, so
    /// a timeout shows only through the caller's later assertions. fini is checked before each
    /// frame, so a condition that already holds runs no frame.
    /// </summary>
    internal static void Frames(Func<bool> fini)
    {
        for (int i = 0; i < 3000 && !fini(); i++)
        {
            PlayerLoop.Frame();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Calls only the button's own click handler with a left-button event, with no hover, press or
    /// raycast, so only OnPointerClick's logic runs.
    /// </summary>
    static void Clic(ExtendedButton bouton) =>
        bouton.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });

    /// <summary>
    /// Returns once the home screen's controller is in the centre grid, or after the frame limit.
    /// </summary>
    internal static GameController Demarrer()
    {
        // Set before Boot, so anything the game reads from this folder at startup already sees a
        // new directory. Saves such as Career_001.pbmsave therefore start numbering from an empty
        // folder.
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid().ToString("N"));
        // Boot's result is cast, so it must be a GameController.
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

        // The button's name is built from the localized title, so the lookup follows the loaded
        // language resources. Single throws unless exactly one header button has that name.
        string nom = "Menu " + Localisation.GetStringFromResources("NEW_PARTIE_TITRE");
        Clic(jeu.header.Buttons.GetComponentsInChildren<ExtendedButton>().Single(b => b.name == nom));
        PlayerLoop.Frame();

        // One frame after the click is all the test allows for the home screen to be replaced by
        // the new-career screen.
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<NewCareerController>());
        Assert.Empty(jeu.grid_centre.GetComponentsInChildren<HomeController>());
    }

    [Fact]
    public void CreeUneCarriereJoueUnJourLaSauvegardeEtLaRecharge()
    {
        var jeu = Demarrer();
        Clic(jeu.header.Buttons.GetComponentsInChildren<ExtendedButton>().Single(b => b.name == "Menu " + Localisation.GetStringFromResources("NEW_PARTIE_TITRE")));
        PlayerLoop.Frame();
        // The validate handler is called directly rather than through a click. The file check
        // after the wait expects the new career to have written its first save under the fresh
        // folder.
        jeu.grid_centre.GetComponentInChildren<NewCareerController>().image_valider_MouseDown();
        Frames(() => jeu.grid_centre.GetComponentsInChildren<ChooseTeamController>().Length > 0);
        Assert.True(File.Exists(Path.Combine(Connexion_Bdd.DossierSauvegarde, "Career_001.pbmsave")));
        Assert.NotEmpty(EquipesClubs_Memoire.ListeEquipe);

        // The events the Inspector wires, then the user's clicks: a country, a club, the coach's names, the competitions tab.
        var choix = jeu.grid_centre.GetComponentInChildren<ChooseTeamController>();
        var clic = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        choix.selection_uc.bouton_choix_competition_club.onValueChanged.AddListener(choix.selection_uc.choix_competition_club);
        choix.tabControl1.OnSelectionChanged.AddListener(choix.tabControl1_SelectionChanged);
        // Country with Id 1 on the world map, then the first club checkbox of the club grid.
        jeu.MapWorld.ListCountriesMap.First(c => c.PaysObjet.Id == 1).OnPointerClick(clic);
        choix.selection_uc.grid_equipes_club.GetComponentInChildren<ExtendedCheckbox>().OnPointerClick(clic);
        choix.selection_uc.button_valider_Click();
        choix.textBox_nom.SetText("Martin");
        choix.textBox_prenom.SetText("Paul");
        choix.button2_Click();
        // Searched across all roots, not just the centre grid. Single requires exactly one
        // competitions page.
        Clic(PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<PlayableCompetitionsController>()).Single().image_valider);
        Frames(() => jeu.grid_centre.GetComponentsInChildren<MessagingScript>().Length > 0);
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<MessagingScript>());

        DateTime jour = Partie_Memoire.DateActuelle;
        jeu.header.ButtonNextDayClick();
        // The wait needs both a later date and the advancement panel's parent inactive, so the
        // checks run only once the advancement display has closed.
        Frames(() => Partie_Memoire.DateActuelle > jour && !jeu.PartieAvancement.transform.parent.gameObject.activeSelf);
        Assert.Equal(jour.AddDays(1), Partie_Memoire.DateActuelle);

        // Saved with the advanced date, which the reload at the end must restore (start day plus
        // one).
        jeu.SaveCareer();
        // The play-or-simulate window of the club's next match, as a day with a match opens it, left unanswered.
        IHM_Memoire.AjouterUnControleAAfficher(IHM_CONSTANTES.JouerUnMatch, Calendrier_SVC.RechercherProchainMatchEquipe(Partie_Memoire.Equipe_id));
        ControlsToDisplay.GererLesControlesAAfficher();
        // Going back to the main menu with that window pending must leave no window over the scene
        // and an empty queue of controls to display.
        jeu.BackMainMenu();
        PlayerLoop.Frame();
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<HomeController>());
        Assert.Equal(0, jeu.WindowsOver.transform.childCount);
        Assert.Empty(IHM_Memoire.GetControlesAAfficher());
        // Reloads through the load screen's button, called with null arguments as the screen's
        // handler takes them.
        jeu.DisplayLoadCareer(null, null, null);
        jeu.grid_centre.GetComponentInChildren<LoadCareerScript>().button2_Click(null, null, null);
        Frames(() => jeu.grid_centre.GetComponentsInChildren<MessagingScript>().Length > 0 && !jeu.PartieAvancement.transform.parent.gameObject.activeSelf);
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<MessagingScript>());
        Assert.Equal(jour.AddDays(1), Partie_Memoire.DateActuelle);
    }

    // Arena3DController.GetPositionsFromStands, as the arena's stands read it: a pooled row of two seats turned a
    // right angle or more in steps of 10 degrees reads its z back a hair off the multiple of 90 (90.00002 for 90), and
    // still gets its two seats.
    [Fact]
    public void LesTribunesTourneesDUnAngleDroitOntLeursSieges()
    {
        var jeu = Demarrer();
        var arene = new GameObject("Arena3D").AddComponent<Arena3DController>();
        foreach (int angle in new[] { 90, 180, 270, 360 })
        {
            // Reset to identity, so each angle is built from zero whatever object the pool hands
            // back.
            GameObject sieges = jeu.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Seats2);
            sieges.transform.localRotation = Quaternion.identity;
            // Built by repeated 10-degree products, 9 for 90 and 36 for 360, so the rotation
            // carries the rounding the header describes.
            for (int pas = 0; pas < angle; pas += 10)
                sieges.transform.localRotation *= Quaternion.Euler(0, 0, 10);
            Assert.Equal(2, arene.GetPositionsFromStands(ObjectPoolItem.PoolObjectType.Seats2, sieges).Count);
        }
    }

    // Cards and mails of a career: the advancement's injury card with no player (InformationSimulationAffichage), the
    // notice of a match taken off the calendar (Calendrier_SVC.SupprimerUnMatch, mail 5030) with both teams' cards,
    // and the awards page of a league with monthly awards only.
    [Fact]
    public void CarteDeBlessureMailDeMatchSupprimeEtRecompensesMensuelles()
    {
        var jeu = Demarrer();
        // A career with team 3; the next match, the contract query and the mail checks below all
        // use team 3.
        JobsTests.NouvelleCarriere(3);

        // A history with no player, so the card must hide its photo and show only the title.
        var info = new SimulationInformation(null, new BlessureHistorique(1, Partie_Memoire.DateActuelle, 20, Blessures_SVC.RetournerUneblessure(20)), 10) { Titre = "Blessure" };
        var carte = InformationSimulationAffichage.CreerInformationAAfficher(info).GetComponent<InformationSimulationAffichageBlessure>();
        Assert.Equal("Blessure", carte.Text.Text);
        Assert.False(carte.PhotoPlayer.gameObject.activeSelf);

        LibMETIER.Calendrier.CalendrierMatch match = Calendrier_SVC.RechercherProchainMatchEquipe(3);
        // Deleting the match is what sends the 5030 mail. Single requires exactly one such mail.
        Calendrier_SVC.SupprimerUnMatch(match, null);
        jeu.DisplayMessaging();
        MessagingScript messagerie = jeu.grid_centre.GetComponentInChildren<MessagingScript>();
        new MessageEmailTypeImportant5030(Messagerie_SVC.RechercherTousLesEmails().Single(m => m.TypeEmail == 5030)).GetContenuEmail(messagerie);
        PlayerLoop.Frame();
        // One frame lets the content fill grid2: the two cards are expected as its only children,
        // in this order.
        Assert.Equal(new[] { "Grid Information 0", "Grid Information 1" }, messagerie.grid2.transform.Cast<Transform>().Select(t => t.name));

        // The board's mail of a contract ending within 30 days (Messagerie_SVC.EnvoyerUnMessagePourLesJoueursFinissants, mail 5018).
        using (var c = new System.Data.SQLite.SQLiteCommand("UPDATE DYN_contrat SET fin_jour = @j, fin_mois = @m, fin_annee = @a WHERE id = (SELECT MIN(id) FROM DYN_contrat WHERE id_equipe = 3 AND accepte = 0)", Connexion_Bdd.getCurrentSQLiteConnection().Item1))
        {
            // Ten days ahead falls inside the 30-day window that mail 5018 covers. The query
            // changes only the lowest-id unaccepted contract of team 3.
            DateTime fin = Partie_Memoire.DateActuelle.AddDays(10);
            c.Parameters.AddWithValue("@j", fin.Day); c.Parameters.AddWithValue("@m", fin.Month); c.Parameters.AddWithValue("@a", fin.Year);
            c.ExecuteNonQuery();
        }
        Messagerie_SVC.EnvoyerUnMessagePourLesJoueursFinissants();
        LibMETIER.Messagerie.MessageEmail mail5018 = Messagerie_SVC.RechercherTousLesEmails().Single(m => m.TypeEmail == 5018);
        // The subject and body are matched in English, so the test expects the English resources.
        Assert.Equal("A player's contract ends soon", mail5018.Sujet);
        GameObject contrat = new MessageEmailTypeImportant5018(mail5018).GetContenuEmail(messagerie);
        Assert.Matches("^The contract of .+ ends within 30 days\\.$", contrat.GetComponent<ExtendedTextController>().TextMeshPro.text);

        // Competition 1 is switched to monthly awards. InitialiserLaPartie then reloads the career
        // so the awards page reads the changed row and offers the months radio.
        using (var c = new System.Data.SQLite.SQLiteCommand("UPDATE STA_competition_recompenses_informations SET type_recompense_mvp_mois = 1 WHERE id_competition = 1", Connexion_Bdd.getCurrentSQLiteConnection().Item1)) c.ExecuteNonQuery();
        Charger_SVC.InitialiserLaPartie(true);
        jeu.afficher_recompenses_competition(null, null, 1);
        Assert.Single(jeu.grid_centre.GetComponentsInChildren<ExtendedCheckbox>(), r => r.name == "RadioMonths");
        Connexion_Bdd.quitterLaPartie(false);
    }

    // ListeStatistiquesArchivesJoueurs, a row of the team and competition records pages: the shooting percentage is the
    // field goals' (60 made of 100), not the three-pointers' (10 of 40).
    [Fact]
    public void LigneDeRecordAvecSonPourcentageAuxTirs()
    {
        // Made 60 of 100 field goals and 10 of 40 three-pointers, in that argument order. 60 / 100
        // gives 60, formatted with a space before the sign.
        var ligne = new ListeStatistiquesArchivesJoueurs(new LibMETIER.Statistiques.StatistiquesArchivesJoueur(1, 1, 1001, 1, 1, new DateTime(2017, 10, 1), new DateTime(2018, 4, 1), 10, 18000, 60, 100, 10, 40, 20, 25, 5, 10, 20, 5, 2, 150, 20, 10, 120));
        Assert.Equal("60 %", ligne.PourcentageStr);
        Assert.Equal(60, ligne.Pourcentage);
    }

    // Grid cells reused for another row, as a grid redraws its visible rows: a checkbox cell whose old row's callback stays
    // silent when the new row's value is set, and a buttons cell and a button cell whose button takes the new model's height.
    [Fact]
    public void CellulesReutiliseesPourUneAutreLigne()
    {
        var jeu = Demarrer();
        var appels = new System.Collections.Generic.List<string>();
        CellCheckbox coche = jeu.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellCheckbox).GetComponent<CellCheckbox>();
        var lignes = new[] { new RowData(), new RowData() };
        lignes[0].AddCellCheckbox("A", false, 0, null, null, (c, v) => appels.Add("A " + v));
        lignes[1].AddCellCheckbox("B", true, 0, null, null, (c, v) => appels.Add("B " + v));
        // Rebinding from row A to row B must fire no callback. Unchecking afterwards must reach
        // only B's callback, with False.
        coche.SetValue(lignes[0].Cells[0], lignes[0]);
        coche.SetValue(lignes[1].Cells[0], lignes[1]);
        Assert.Empty(appels);
        coche.checkboxController.IsChecked = false;
        Assert.Equal(new[] { "B False" }, appels);

        CellMultipleButtons boutons = jeu.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellMultipleButtons).GetComponent<CellMultipleButtons>();
        // One button controller added by hand, for the single model to be applied to.
        boutons.buttonControllers.Add(new GameObject("Button").AddComponent<ExtendedButton>());
        var modele = new CellDataMultipleButtons.ButtonInformations("OK", true, 0, null, customWidth: 80, customHeight: 30, sizeTypeWidth: ControlWidth.Custom);
        boutons.SetValue(new CellDataMultipleButtons(0, new System.Collections.Generic.List<CellDataMultipleButtons.ButtonInformations> { modele }), null);
        // Height 30 comes from customHeight, though only the width's size type is Custom.
        Assert.Equal(30, boutons.buttonControllers[0].heightButton);
        CellButton bouton = jeu.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellButton).GetComponent<CellButton>();
        bouton.associatedData = new CellDataButton("OK", true, 0, null, customWidth: 80, customHeight: 30, sizeTypeWidth: ControlWidth.Custom);
        // SendMessage runs the cell's Start as the engine would; the test expects the model's
        // height to be applied there.
        bouton.SendMessage("Start");
        Assert.Equal(30, bouton.buttonController.heightButton);
    }
}

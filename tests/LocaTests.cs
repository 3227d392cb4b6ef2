/*
 * Checks the localisation lookup in three ways: a resource text whose ordinal the caller fills in,
 * missing or null keys returning an empty string, and each listed resource holding exactly the
 * tokens its callers substitute. All texts are read through Localisation under its current
 * culture, and the first test expects that culture to give English text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using LibCONSTANTES.IHM;
using LibLOCA;
using Xunit;

public class LocaTests
{
    [Fact]
    public void LeNumeroOrdinalEstRemplaceParLeCodeDeLAppelant()
    {
        // ReplaceOrdinalNumber fills the text's ordinal with 3 under the current culture, giving
        // "3rd", so the expected string holds only when CurrentCulture gives English.
        string texte = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("LIVE_RESULTS_END_QT_X"), 3, Localisation.CurrentCulture);
        Assert.Equal("End of the 3rd quarter", texte);
    }

    [Fact]
    public void UneCleAbsenteDonneUnTexteVide()
    {
        // Both an unknown key and a null key must come back as "" without throwing, so callers can
        // compare with "" to detect a missing text.
        Assert.Equal("", Localisation.GetStringFromResources("CLE_QUI_N_EXISTE_PAS"));
        Assert.Equal("", Localisation.GetStringFromResources((string)null));
    }

    // Each text with the tokens its callers replace (titles and labels used as they are replace none);
    // a token the caller never replaces would be read raw.
    [Fact]
    public void LesTextesTiennentLesJetonsQueLeursAppelantsRemplacent()
    {
        // Each key is paired with its expected tokens, sorted ordinally and joined by single
        // spaces; an empty string means the text must contain no '#' at all.
        var attendus = new[]
        {
            ("POPUP_INFO", ""),
            ("POPUP_ERREUR", ""),
            ("BOUTON_INTERAGIR", ""),
            ("DRAFT_CONFIRMATION_TITLE", ""),
            ("TITRE_DIRIGEANT", ""),
            ("SALLE_AFFLUENCE", ""),
            ("MODDING_DEFAULT_MOD", ""),
            ("AUTEUR_MESSAGE_FEDERATION", ""),
            ("SALLE_REMPLISSAGE", "#nb"),
            ("PHASE_QUALIFICATION_ANTERIORITE", "#s"),
            ("SCOUTING_REPORT_DATE", "#date #s"),
            ("MESSAGE_SUBJECT_TRADE_FINALIZED_0", "#j1 #j2 #t2"),
            ("MESSAGE_SUBJECT_TRADE_FINALIZED_3_1", "#j1 #nb #t2"),
            ("MESSAGE_SUBJECT_TRADE_FINALIZED_9", "#t1 #t2 #t3"),
            ("MESSAGE_94_0", "#details #nbfans #nbpourcent #nbrecettes #t1"),
            ("MESSAGE_5004_BLESSURE_CHANGEMENT_SUITE", "#b #b2"),
            ("JOUEUR_DETAILS_REMPLACER_BLESSURE_1", "#j1"),
            ("NATIONAL_TEAM_SELECTION_HELP", "#button #call"),
            ("LEVEL_PLAYER_COMPETITION_STAR_STAFF", "#c1 #j1 #s"),
            ("MESSAGE_PLAYER_AWARD_DESCRIPTION_8", "#c1 #j1 #nb #ordinal1MS"),
            ("MESSAGE_110_0", "#c1"),
            ("OBJECTIF_PROMOTION", "#c1"),
            ("MESSAGE_SUJET_136_1", "#j1"),
            ("SUJET_MESSAGE_64", "#j1"),
            ("MESSAGE_RECORD_SINGLE_GAME_TEAM_3", "#j1 #nb #t1 #t2"),
            ("MESSAGE_RECORD_TOTAL_TEAM_2", "#j1 #nb #nb2 #ordinal1MS #t1 #t2"),
            ("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_3", "#j1 #list #nb #nb2 #t1"),
            ("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_4", "#j1 #nb #t1"),
            ("MESSAGE_RUMOR_TRADE_2_54", "#j1 #j2 #j3 #t1 #t2 #t3 #website"),
            ("SUMMARY_LEAGUE_1_11", "#score1 #score2 #t1 #t2 #t3 #t4"),
            ("MESSAGE_5032_0", "#c1 #d"),
        };
        foreach (var (cle, jetons) in attendus)
        {
            string texte = Localisation.GetStringFromResources(cle);
            // This runs first because a missing key returns "" with no matches, which would
            // otherwise pass for the keys that expect no tokens.
            Assert.NotEqual("", texte);
            // The key is prefixed to both sides so a failure names the key. "#\w*" takes '#' and
            // the word characters after it, so "#nb2" stays distinct from "#nb". Matches are not
            // deduplicated, so a text that repeats a token fails against a single listing. Ordinal
            // sorting puts "#nb" before "#nb2" and "#j1" before "#j2".
            Assert.Equal(cle + ": " + jetons, cle + ": " + string.Join(" ", Regex.Matches(texte, "#\\w*").Cast<Match>().Select(m => m.Value).OrderBy(j => j, System.StringComparer.Ordinal)));
        }
    }
}

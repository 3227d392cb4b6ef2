using System;
using System.IO;
using LibCONSTANTES.Calendriers;
using LibTRANSVERSE.Helper;
using Xunit;

public class TransverseTests
{
    [Fact]
    public void Monitoring_enregistre_l_exception_et_son_contexte_dans_le_journal_du_jour()
    {
        string contexte = "TransverseTests > " + Guid.NewGuid().ToString("N");
        Monitoring.Exception(new InvalidOperationException("panne simulée"), contexte);

        string journal = Path.Combine(Utils.RechercherLePathDeLApplication(), Monitoring.DOSSIER_LOGS, "Log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        using (var lecteur = new StreamReader(new FileStream(journal, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            string texte = lecteur.ReadToEnd();
            Assert.Contains(contexte, texte);
            Assert.Contains("panne simulée", texte);
        }
    }

    [Fact]
    public void Les_tours_d_une_coupe_de_128_equipes_menent_a_la_finale_puis_a_aucun_tour()
    {
        byte tour = Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(128);
        int matchs = 0;
        while (tour != Calendrier_CONSTANTES.AUCUN_TOUR)
        {
            matchs += Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
            tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour);
        }
        Assert.Equal(127, matchs);
        Assert.Equal(50, Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(6));
        Assert.Equal(75, Calendrier_CONSTANTES.RechercherTourPrecedent(80, true));
        Assert.Equal(60, Calendrier_CONSTANTES.RechercherTourPrecedent(80, false));
        Assert.Equal(10, Calendrier_CONSTANTES.RechercherTourPrecedent(10, true));
    }
}

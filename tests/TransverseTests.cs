/*
 * Walks a cup's rounds from the first round for 128 teams through RechercherTourSuivant until
 * AUCUN_TOUR, summing each round's matches, then checks fixed round lookups.
 */
using LibCONSTANTES.Calendriers;
using Xunit;

public class TransverseTests
{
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
        // A knockout of 128 teams needs 64 + 32 + 16 + 8 + 4 + 2 + 1 = 127 matches to leave one
        // winner.
        Assert.Equal(127, matchs);
        Assert.Equal(50, Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(6));
        Assert.Equal(75, Calendrier_CONSTANTES.RechercherTourPrecedent(80, true));
        Assert.Equal(60, Calendrier_CONSTANTES.RechercherTourPrecedent(80, false));
        Assert.Equal(10, Calendrier_CONSTANTES.RechercherTourPrecedent(10, true));
    }
}

using LibCONSTANTES.IHM;
using LibLOCA;
using Xunit;

public class LocaTests
{
    [Fact]
    public void UneCleConnueDonneSonTexte()
    {
        Assert.Equal("Center", Localisation.GetStringFromResources("POSTE_PIVOT"));
        Assert.Equal("Center", Localisation.GetStringFromResources("POSTE_PIVOT" + "_1"));
        Assert.Equal("Date", Localisation.GetStringFromResources(enumLocalisationStrings.DATE));
    }

    [Fact]
    public void LeNumeroOrdinalEstRemplaceParLeCodeDeLAppelant()
    {
        string texte = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("LIVE_RESULTS_END_QT_X"), 3, Localisation.CurrentCulture);
        Assert.Equal("End of the 3rd quarter", texte);
    }

    [Fact]
    public void UneCleAbsenteDonneUnTexteVide()
    {
        Assert.Equal("", Localisation.GetStringFromResources("CLE_QUI_N_EXISTE_PAS"));
        Assert.Equal("", Localisation.GetStringFromResources((string)null));
    }

    [Fact]
    public void LeChangementDeLangueSuitLaCulture()
    {
        Assert.Equal(": ", Localisation.GetColon());
        try
        {
            Localisation.InitialLoading(GameLanguage.French);
            Assert.Equal(GameLanguage.French, Localisation.CurrentLanguage);
            Assert.Equal(" : ", Localisation.GetColon());
            Assert.Equal("3ème", IHM_CONSTANTES.ReplaceOrdinalNumber("#ordinal1MS", 3, Localisation.CurrentCulture));
            Assert.Equal("Center", Localisation.GetStringFromResources("POSTE_PIVOT"));
        }
        finally
        {
            Localisation.InitialLoading(GameLanguage.English);
        }
        Assert.Equal("en-US", Localisation.CurrentCulture.Name);
    }
}

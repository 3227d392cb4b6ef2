/*
 * Only competitions 44 and 71 are playable, national selections are not, and the type reported is
 * US.
 */
namespace LibMETIER.Versions {
  using LibCONSTANTES.Parties;

  public class VersionUS : VersionDuJeu {
    /// <summary>
    /// Any other id, including 0 or a negative value, returns false.
    /// </summary>
    public override bool EstCeQueCetteCompetitionEstJouable(int id_competition) {
      bool resultat = false;
      switch (id_competition) {
        case 44:
        case 71:
          resultat = true;
          break;
      }


      return resultat;
    }

    public override bool IsSelectionNationaleJouables {
      get { return false; }
    }

    public override Activations_CONSTANTES.TYPE_VERSION TypeVersion {
      get { return Activations_CONSTANTES.TYPE_VERSION.US; }
    }
  }
}

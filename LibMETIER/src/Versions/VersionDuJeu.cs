/*
 * Base game version: every competition and national selections are playable, and the type reported
 * is JOUEUR. Subclasses override these members, and RechercherVersionDuJeuFromType picks the class
 * from a version type.
 */
namespace LibMETIER.Versions {
  using LibCONSTANTES.Parties;

  public class VersionDuJeu {
    public virtual bool EstCeQueCetteCompetitionEstJouable(int id_competition) {
      return true;
    }

    /// <summary>
    /// JOUEUR gives this base class, US and BETA give their subclasses, and DEMO or any value not
    /// listed gives VersionDemo.
    /// </summary>
    public static VersionDuJeu RechercherVersionDuJeuFromType(Activations_CONSTANTES.TYPE_VERSION type) {
      VersionDuJeu resultat;
      switch (type) {
        case Activations_CONSTANTES.TYPE_VERSION.JOUEUR:
          resultat = new VersionDuJeu();
          break;

        case Activations_CONSTANTES.TYPE_VERSION.US:
          resultat = new VersionUS();
          break;

        case Activations_CONSTANTES.TYPE_VERSION.BETA:
          resultat = new VersionBETA();
          break;

        default:
        case Activations_CONSTANTES.TYPE_VERSION.DEMO:
          resultat = new VersionDemo();
          break;
      }
      return resultat;
    }

    public virtual bool IsSelectionNationaleJouables {
      get { return true; }
    }

    public virtual Activations_CONSTANTES.TYPE_VERSION TypeVersion {
      get { return Activations_CONSTANTES.TYPE_VERSION.JOUEUR; }
    }
  }
}

/*
 * National selections cannot be played, competitions keep the base rule that every one is
 * playable, and the type reported is DEMO.
 */
namespace LibMETIER.Versions {
  using LibCONSTANTES.Parties;

  public class VersionDemo : VersionDuJeu {
    public override bool IsSelectionNationaleJouables {
      get { return false; }
    }

    public override Activations_CONSTANTES.TYPE_VERSION TypeVersion {
      get { return Activations_CONSTANTES.TYPE_VERSION.DEMO; }
    }
  }
}

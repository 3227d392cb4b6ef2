/*
 * Simulated-match player, built from a lineup entry and a calendar game that supply team,
 * competition, phase and role.
 */
using LibMETIER.Joueurs;


namespace LibMETIER.Matchs.Simule
{
    public class JoueurMatchSimule : JoueurMatch
    {
        public JoueurMatchSimule(Joueur _j, byte cinq, LibMETIER.Equipes.CompositionEquipe compoEquipe, LibMETIER.Calendrier.CalendrierMatch game) : base(_j, compoEquipe.IdEquipe, game.IdCompetition, game.IdPhase, cinq, compoEquipe) { }
    
    }
}

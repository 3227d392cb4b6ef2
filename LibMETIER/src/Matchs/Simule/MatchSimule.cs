using System;
using System.Collections.Generic;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;

namespace LibMETIER.Matchs.Simule
{
    // Match simulated without the match engine: its teams, score and man of the match.
    public class MatchSimule : Match
    {
        // Shared by the simulations that run in parallel.
        public static readonly object _lock = new object();

        public MatchSimule(CalendrierMatch cm, ReglesCompetition regles, Random aleatoire, int lieu)
            : base(cm)
        {
            Regles = regles;
            Aleatoire = aleatoire;
            Lieu = lieu;
            Equipes = new List<EquipeMatchSimule>();
        }

        public List<EquipeMatchSimule> Equipes { get; set; }
        public ReglesCompetition Regles { get; set; }
        public Random Aleatoire { get; private set; }
        public int Lieu { get; private set; }
        public int ScoreHome { get; set; }
        public int ScoreAway { get; set; }
        public bool Playoff { get; set; }
        public int HommeDuMatch { get; set; }
    }
}

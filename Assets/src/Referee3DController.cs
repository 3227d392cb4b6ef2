/*
 * Sets the referee model's skin colour from the referee's person data via GetSkinColor.
 */
using UnityEngine;
using LibMETIER.Matchs.Joue.Arbitres;

public class Referee3DController : Human3DController
{

    public void SetMaterial(ArbitreMatch referee)
    {
        meshRenderer.material.SetColor("_SkinColor", GetSkinColor(referee.ObjetPersonne.CouleurDePeau));
    }
}

/*
 * Dresses a 3D player model for one match player by choosing a material template from the player's
 * sex, copying it, and tinting the copy with the team's two shirt colours, the player's skin
 * colour and a shirt-number texture. Start and Update are empty, so the look changes only when
 * SetMaterial is called.
 */
using LibMETIER.Matchs.Joue;
using LibMETIER.Joueurs;
using UnityEngine;

public class Player3DController : Human3DController
{
    public GameObject SphereText;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetMaterial(JoueurMatchJoue joueur)
    {
        Material man = null;
        // Only the two listed sexes choose a template; any other value leaves man null, so the
        // renderer keeps its current material.
        switch (joueur.ObjetJoueur.EtatCivil.Sexe)
        {
            case Sexe.FEMININ:
                man = GameController.This.Sprites.Player_Female_Texture_1;
                break;
            case Sexe.MASCULIN:
                man = GameController.This.Sprites.Player_Male_Texture_1;
                break;
        }

        if (man != null)
        {
            // Instantiate gives this renderer its own copy, so the colours and number set below
            // leave the shared template unchanged.
            meshRenderer.material = Instantiate(man);
            meshRenderer.material.SetColor("_MainColor", joueur.EquipeAssociee.CouleurMaillot);
            meshRenderer.material.SetColor("_StripeColor", joueur.EquipeAssociee.CouleurMaillot2);
            meshRenderer.material.SetColor("_NumberColor", joueur.EquipeAssociee.CouleurMaillot2);
            meshRenderer.material.SetColor("_SkinColor", GetSkinColor(joueur.ObjetJoueur.EtatCivil.Couleur_peau));
            // NumbersPlayers is indexed by shirt number, so only 0 to 99 are used. Other numbers,
            // or a number with no texture, keep the template's number texture.
            if (joueur.NumeroMaillot >= 0 && joueur.NumeroMaillot < 100 && joueur.NumeroMaillot < GameController.This.Sprites.NumbersPlayers.Length)
            {
                meshRenderer.material.SetTexture("_Number", GameController.This.Sprites.NumbersPlayers[(int)joueur.NumeroMaillot]);
            }
        }
    }
}
